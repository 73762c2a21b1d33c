// Stand-in for the steel host's modelling API: a beam bent on an arc through a point.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class BentBeam : BentBeamBase
    {
        public BentBeam(string sectionName, Vector3d up, Point3d start, Point3d end, Point3d pointOnArc) : base(sectionName, start, end, up)
        {
            PointOnArc = new Point3d(pointOnArc);
        }

        public Point3d PointOnArc { get; }

        protected override Point3d ArcPoint => PointOnArc;

        public override eObjectType Type() => eObjectType.kBentBeam;

        public override string ToString() => base.ToString() + " via " + PointOnArc;
    }
}
