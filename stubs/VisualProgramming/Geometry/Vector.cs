// Stand-in for the visual-programming host's geometry library: Vector.
using System;

namespace Autodesk.DesignScript.Geometry
{
    public class Vector : IDisposable
    {
        private Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public static Vector ByCoordinates(double x, double y, double z) => new Vector(x, y, z);

        public static Vector ByCoordinates(double x, double y) => new Vector(x, y, 0);

        public static Vector ByTwoPoints(Point start, Point end) => new Vector(end.X - start.X, end.Y - start.Y, end.Z - start.Z);

        public static Vector XAxis() => new Vector(1, 0, 0);

        public static Vector YAxis() => new Vector(0, 1, 0);

        public static Vector ZAxis() => new Vector(0, 0, 1);

        public double Dot(Vector other) => X * other.X + Y * other.Y + Z * other.Z;

        public Vector Cross(Vector other) => new Vector(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);

        public Vector Add(Vector other) => new Vector(X + other.X, Y + other.Y, Z + other.Z);

        public Vector Subtract(Vector other) => new Vector(X - other.X, Y - other.Y, Z - other.Z);

        public Vector Scale(double factor) => new Vector(X * factor, Y * factor, Z * factor);

        public Vector Reverse() => Scale(-1);

        /// <summary>The vector turned about the axis by the angle in degrees (right-hand rule).</summary>
        public Vector Rotate(Vector axis, double degrees)
        {
            var k = axis.Normalized();
            double a = degrees * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
            return Scale(cos).Add(k.Cross(this).Scale(sin)).Add(k.Scale(k.Dot(this) * (1 - cos)));
        }

        /// <summary>The unit vector; a zero vector stays zero.</summary>
        public Vector Normalized() => Length < Geometry.Tolerance ? new Vector(0, 0, 0) : Scale(1 / Length);

        public bool IsAlmostEqualTo(Vector other) => Subtract(other).Length < Geometry.Tolerance;

        public bool IsParallel(Vector other) => Cross(other).Length < Geometry.Tolerance * Math.Max(1, Length * other.Length);

        /// <summary>The angle to the other vector, in degrees (0 to 180).</summary>
        public double AngleWithVector(Vector other) => Math.Acos(Math.Clamp(Normalized().Dot(other.Normalized()), -1, 1)) * 180 / Math.PI;

        public Point AsPoint() => Point.ByCoordinates(X, Y, Z);

        /// <summary>
        /// This stub's Dispose does nothing; in the host library it releases the vector's object in
        /// the host's kernel.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString() => FormattableString.Invariant($"Vector(X = {X:0.000}, Y = {Y:0.000}, Z = {Z:0.000}, Length = {Length:0.000})");
    }
}
