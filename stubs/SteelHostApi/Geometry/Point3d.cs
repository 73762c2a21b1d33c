// Stand-in for the steel host's managed API: a 3D point; like the host's, Add/Subtract(vector)/TransformBy change the point and return it.
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public class Point3d
    {
        public double x;
        public double y;
        public double z;

        public Point3d()
        {
        }

        public Point3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Point3d(Point3d p) : this(p.x, p.y, p.z)
        {
        }

        public static Point3d kOrigin => new Point3d();

        public Point3d Set(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            return this;
        }

        public Point3d Add(Vector3d v) => Set(x + v.x, y + v.y, z + v.z);

        public Point3d Subtract(Vector3d v) => Set(x - v.x, y - v.y, z - v.z);

        public Vector3d Subtract(Point3d p) => new Vector3d(x - p.x, y - p.y, z - p.z);

        public double DistanceTo(Point3d p) => p.Subtract(this).GetLength();

        public bool IsEqualTo(Point3d p) => DistanceTo(p) <= 1e-6;

        public bool IsEqualTo(Point3d p, double tol) => DistanceTo(p) <= tol;

        /// <summary>The foot of the perpendicular from this point on the plane (a new point).</summary>
        public Point3d OrthoProject(Plane plane)
        {
            Vector3d n = new Vector3d(plane.Normal).Normalize();
            double d = Subtract(plane.PointOnPlane).DotProduct(n);
            return new Point3d(x - n.x * d, y - n.y * d, z - n.z * d);
        }

        public Point3d TransformBy(Matrix3d m)
        {
            double[] r = m.Apply(x, y, z, 1);
            return Set(r[0], r[1], r[2]);
        }

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.x + v.x, p.y + v.y, p.z + v.z);

        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.x - v.x, p.y - v.y, p.z - v.z);

        public static Vector3d operator -(Point3d a, Point3d b) => a.Subtract(b);

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", x, y, z);

        public Vector3d AsVector() => new Vector3d(x, y, z);

        public static Point3d operator *(Point3d p, double factor) => new Point3d(p.x * factor, p.y * factor, p.z * factor);
    }
}
