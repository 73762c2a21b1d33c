// Stand-in for the steel host's managed API: a 3D vector; like the host's, Add/Subtract/Multiply/Normalize/Negate/RotateBy/TransformBy change the vector and return it.
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public class Vector3d
    {
        public double x;
        public double y;
        public double z;

        public Vector3d()
        {
        }

        public Vector3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3d(Vector3d v) : this(v.x, v.y, v.z)
        {
        }

        public static Vector3d kXAxis => new Vector3d(1, 0, 0);
        public static Vector3d kYAxis => new Vector3d(0, 1, 0);
        public static Vector3d kZAxis => new Vector3d(0, 0, 1);

        /// <summary>The zero vector.</summary>
        public static Vector3d kIdentity => new Vector3d(0, 0, 0);

        public Vector3d Set(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            return this;
        }

        public Vector3d Add(Vector3d v) => Set(x + v.x, y + v.y, z + v.z);

        public Vector3d Subtract(Vector3d v) => Set(x - v.x, y - v.y, z - v.z);

        public Vector3d Multiply(double f) => Set(x * f, y * f, z * f);

        public Vector3d Negate() => Set(-x, -y, -z);

        public double GetLength() => Math.Sqrt(x * x + y * y + z * z);

        public Vector3d Normalize()
        {
            double len = GetLength();
            return len > 0 ? Set(x / len, y / len, z / len) : this;
        }

        public bool IsZeroLength() => GetLength() <= 1e-10;

        public double DotProduct(Vector3d v) => x * v.x + y * v.y + z * v.z;

        public Vector3d CrossProduct(Vector3d v) => new Vector3d(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);

        /// <summary>The angle between the vectors, 0..pi.</summary>
        public double GetAngleTo(Vector3d v)
        {
            double len = GetLength() * v.GetLength();
            if (len == 0) return 0;
            return Math.Atan2(CrossProduct(v).GetLength(), DotProduct(v));
        }

        /// <summary>The angle between the vector and the plane, -pi/2..pi/2 (positive on the normal's side).</summary>
        public double GetAngleTo(Plane plane) => Math.Atan2(DotProduct(plane.Normal), CrossProduct(plane.Normal).GetLength());

        /// <summary>The angle from this vector to v turning about the reference vector, 0..2pi.</summary>
        public double GetAngleTo(Vector3d v, Vector3d reference)
        {
            double angle = GetAngleTo(v);
            return CrossProduct(v).DotProduct(reference) < 0 ? 2 * Math.PI - angle : angle;
        }

        public Vector3d GetPerpVector() => Math.Abs(x) < 0.015625 && Math.Abs(y) < 0.015625 ? new Vector3d(z, 0, -x) : new Vector3d(-y, x, 0);

        /// <summary>True when the cross product is no longer than the vector tolerance times both lengths.</summary>
        public bool IsParallelTo(Vector3d v, Tol tol)
        {
            double len = GetLength() * v.GetLength();
            return len > 0 && CrossProduct(v).GetLength() <= tol.EqualVector * len;
        }

        public bool IsParallelTo(Vector3d v) => IsParallelTo(v, new Tol(1e-6, 1e-6));

        public bool IsCodirectionalTo(Vector3d v) => IsParallelTo(v) && DotProduct(v) > 0;

        public bool IsCodirectionalTo(Vector3d v, Tol tol) => IsParallelTo(v, tol) && DotProduct(v) > 0;

        /// <summary>A new unit vector along this one.</summary>
        public Vector3d GetNormal() => new Vector3d(this).Normalize();

        public bool IsPerpendicularTo(Vector3d v)
        {
            double len = GetLength() * v.GetLength();
            return len > 0 && Math.Abs(DotProduct(v)) <= 1e-6 * len;
        }

        /// <summary>Turns the vector by the angle about the axis (right hand).</summary>
        public Vector3d RotateBy(double angle, Vector3d axis)
        {
            Vector3d k = new Vector3d(axis).Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle), d = DotProduct(k);
            Vector3d cross = k.CrossProduct(this);
            return Set(x * c + cross.x * s + k.x * d * (1 - c), y * c + cross.y * s + k.y * d * (1 - c), z * c + cross.z * s + k.z * d * (1 - c));
        }

        public Vector3d TransformBy(Matrix3d m)
        {
            double[] r = m.Apply(x, y, z, 0);
            return Set(r[0], r[1], r[2]);
        }

        public static Vector3d operator *(Vector3d v, double f) => new Vector3d(v.x * f, v.y * f, v.z * f);

        public static Vector3d operator *(double f, Vector3d v) => new Vector3d(v.x * f, v.y * f, v.z * f);

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3d operator -(Vector3d v) => new Vector3d(-v.x, -v.y, -v.z);

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
    
        public bool IsPerpendicularTo(Vector3d v, Tol tol) => Math.Abs(new Vector3d(this).Normalize().DotProduct(new Vector3d(v).Normalize())) <= tol.EqualVector;

        public static Vector3d operator /(Vector3d v, double f) => new Vector3d(v.x / f, v.y / f, v.z / f);

        public bool IsEqualTo(Vector3d v) => Math.Abs(x - v.x) <= 1e-6 && Math.Abs(y - v.y) <= 1e-6 && Math.Abs(z - v.z) <= 1e-6;
}
}
