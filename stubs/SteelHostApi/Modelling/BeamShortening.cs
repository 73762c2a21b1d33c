// Stand-in for the steel host's modelling API: a shortening (a cut) at a beam end.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class BeamShortening : Feature
    {
        public Beam.eEnd End { get; set; }
        public Geometry.Point3d Point { get; private set; }
        public Geometry.Vector3d Normal { get; private set; }

        /// <summary>The cutting plane (a point and its normal) at that end.</summary>
        public void Set(Geometry.Point3d point, Geometry.Vector3d normal, Beam.eEnd end)
        {
            Point = new Geometry.Point3d(point);
            Normal = new Geometry.Vector3d(normal);
            End = end;
        }
        public double ReferenceLength { get; set; }
    }
}
