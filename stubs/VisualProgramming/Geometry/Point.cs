// Stand-in for the visual-programming host's geometry library: Point.
using System;

namespace Autodesk.DesignScript.Geometry
{
    public class Point : Geometry
    {
        private Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public static Point ByCoordinates(double x, double y, double z) => new Point(x, y, z);

        public static Point ByCoordinates(double x, double y) => new Point(x, y, 0);

        public static Point Origin() => new Point(0, 0, 0);

        public Point Add(Vector vector) => new Point(X + vector.X, Y + vector.Y, Z + vector.Z);

        public Point Subtract(Vector vector) => new Point(X - vector.X, Y - vector.Y, Z - vector.Z);

        public Vector AsVector() => Vector.ByCoordinates(X, Y, Z);

        public double DistanceTo(Point other) => Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y) + (Z - other.Z) * (Z - other.Z));

        public override Point ClosestPointTo(Point point) => this;

        public bool IsAlmostEqualTo(Point other) => DistanceTo(other) < Tolerance;

        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector) => point(this);

        internal override Point[] ExtentPoints() => new[] { this };

        public override string ToString() => FormattableString.Invariant($"Point(X = {X:0.000}, Y = {Y:0.000}, Z = {Z:0.000})");
    }
}
