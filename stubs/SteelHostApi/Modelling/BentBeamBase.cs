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
            Point3d a = GetPointAtStart(), b = ArcPoint, c = GetPointAtEnd();
            Vector3d ab = b - a, ac = c - a;
            Vector3d n = ab.CrossProduct(ac);
            double n2 = n.DotProduct(n);
            if (n2 < 1e-12)
            {
                arc = new CircArc3d(a, Vector3d.kZAxis, 0, a, 0);
                return;
            }
            Vector3d toCenter = (n.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(n) * ab.DotProduct(ab)) * (1 / (2 * n2));
            Point3d center = a + toCenter;
            Vector3d normal = new Vector3d(n).Normalize();
            Vector3d r0 = a - center, r1 = c - center;
            double angle = System.Math.Atan2(r0.CrossProduct(r1).DotProduct(normal), r0.DotProduct(r1));
            if (angle < 0) angle += 2 * System.Math.PI;
            arc = new CircArc3d(center, normal, toCenter.GetLength(), a, angle);
        }
    }
}
