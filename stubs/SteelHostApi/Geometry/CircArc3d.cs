// Stand-in for the steel host's geometry API: a circular arc in space (centre, normal, radius, start point, included angle).
namespace Autodesk.AdvanceSteel.Geometry
{
    public class CircArc3d : Curve3d
    {
        public CircArc3d(Point3d center, Vector3d normal, double radius, Point3d startPoint, double includedAngle)
        {
            Center = center;
            Normal = new Vector3d(normal).Normalize();
            Radius = radius;
            StartPoint = startPoint;
            IncludedAngle = includedAngle;
        }

        /// <summary>The arc from start through the point on it to end.</summary>
        public CircArc3d(Point3d start, Point3d pointOnArc, Point3d end)
        {
            Vector3d ab = pointOnArc - start, ac = end - start;
            Vector3d n = ab.CrossProduct(ac);
            double n2 = n.DotProduct(n);
            StartPoint = new Point3d(start);
            if (n2 < 1e-12)
            {
                Center = new Point3d(start);
                Normal = Vector3d.kZAxis;
                return;
            }
            Vector3d toCenter = (n.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(n) * ab.DotProduct(ab)) * (1 / (2 * n2));
            Center = start + toCenter;
            Normal = new Vector3d(n).Normalize();
            Radius = toCenter.GetLength();
            Vector3d r0 = start - Center, r1 = end - Center;
            double angle = System.Math.Atan2(r0.CrossProduct(r1).DotProduct(Normal), r0.DotProduct(r1));
            IncludedAngle = angle < 0 ? angle + 2 * System.Math.PI : angle;
        }

        /// <summary>The unit tangent at the point (in the arc's direction).</summary>
        public Vector3d GetTangentVector(Point3d point) => Normal.CrossProduct(point - Center).Normalize();

        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public double Radius { get; }
        public Point3d StartPoint { get; }
        public double IncludedAngle { get; }

        public Point3d EndPoint => new Point3d(StartPoint).TransformBy(Matrix3d.GetRotation(IncludedAngle, Normal, Center));

        public override EntityType GetType() => EntityType.kCircArc;

        /// <summary>
        /// Every point is projected onto the whole circle, not clamped to the arc's span, so a
        /// point past either end can give a point off the arc. The host's arc returns a point on
        /// the arc itself. A point on the axis gives the start point here.
        /// </summary>
        public override Point3d GetClosestPointTo(Point3d p)
        {
            Vector3d v = p - Center;
            v = v - Normal * v.DotProduct(Normal);
            return v.IsZeroLength() ? new Point3d(StartPoint) : Center + v.Normalize() * Radius;
        }
    }
}
