// Stand-in for the steel host's managed API: a plane through a point with a normal.
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Plane
    {
        public Plane(double originZ, Vector3d normal) : this(new Point3d(0, 0, originZ), normal)
        {
        }

        public Plane(Point3d pointOnPlane, Vector3d normal)
        {
            PointOnPlane = new Point3d(pointOnPlane);
            Normal = new Vector3d(normal).Normalize();
        }

        public double OriginZ => PointOnPlane.z;
        public Vector3d Normal { get; }
        public Point3d PointOnPlane { get; }

        public double DistanceTo(Point3d p) => System.Math.Abs(p.Subtract(PointOnPlane).DotProduct(Normal));
    }
}
