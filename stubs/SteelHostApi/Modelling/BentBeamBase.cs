// Stand-in for the steel host's modelling API: the base of curved beams.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class BentBeamBase : Beam
    {
        protected BentBeamBase(string sectionName, Point3d start, Point3d end, Vector3d up) : base(sectionName, start, end, up)
        {
        }

        /// <summary>A point the system line's arc passes through between start and end.</summary>
        protected virtual Point3d ArcPoint => CenterPoint;

        /// <summary>The plane the arc lies in: origin at the arc's centre, z along its normal.</summary>
        public Matrix3d DefinitionPlane
        {
            get
            {
                CircArc3d arc = null;
                Get3dSystemlineArc(ref arc, true);
                Vector3d x = (arc.StartPoint - arc.Center).Normalize();
                return new Matrix3d().SetCoordSystem(arc.Center, x, arc.Normal.CrossProduct(x), arc.Normal);
            }
        }

        /// <summary>The arc through start, the arc point and end.</summary>
        public void Get3dSystemlineArc(ref CircArc3d arc, bool reserved)
        {
            arc = new CircArc3d(GetPointAtStart(), ArcPoint, GetPointAtEnd());
        }
    }
}
