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

        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public double Radius { get; }
        public Point3d StartPoint { get; }
        public double IncludedAngle { get; }

        public Point3d EndPoint => new Point3d(StartPoint).TransformBy(Matrix3d.GetRotation(IncludedAngle, Normal, Center));

        public override EntityType GetType() => EntityType.kCircArc;

        public override Point3d GetClosestPointTo(Point3d p)
        {
            Vector3d v = p - Center;
            v = v - Normal * v.DotProduct(Normal);
            return v.IsZeroLength() ? new Point3d(StartPoint) : Center + v.Normalize() * Radius;
        }
    }
}
