// Stand-in for the visual-programming host's geometry library: Line, a straight segment.
using System;

namespace Autodesk.DesignScript.Geometry
{
    public class Line : Curve
    {
        private readonly Point _start, _end;

        private Line(Point start, Point end)
        {
            if (start.IsAlmostEqualTo(end))
                throw new ArgumentException("The line's end points coincide.");
            _start = start;
            _end = end;
        }

        /// <summary>From the start to the end point (not of unit length).</summary>
        public Vector Direction => Vector.ByTwoPoints(_start, _end);

        public override double Length => _start.DistanceTo(_end);

        public static Line ByStartPointEndPoint(Point startPoint, Point endPoint) => new Line(startPoint, endPoint);

        public static Line ByStartPointDirectionLength(Point startPoint, Vector direction, double length) => new Line(startPoint, startPoint.Add(direction.Normalized().Scale(length)));

        public override Point PointAtParameter(double param) => _start.Add(Direction.Scale(param));

        public override Vector TangentAtParameter(double param) => Direction.Normalized();

        public override double ParameterAtPoint(Point point) => Math.Clamp(Vector.ByTwoPoints(_start, point).Dot(Direction) / (Length * Length), 0, 1);

        public override Curve Reverse() => new Line(_end, _start);

        internal override Curve Between(double start, double end) => new Line(PointAtParameter(start), PointAtParameter(end));

        /// <summary>The line lengthened (or, for a negative distance, shortened) at its start.</summary>
        public override Curve ExtendStart(double distance) => new Line(_start.Subtract(Direction.Normalized().Scale(distance)), _end);

        public override Curve ExtendEnd(double distance) => new Line(_start, _end.Add(Direction.Normalized().Scale(distance)));

        /// <summary>
        /// Distances from a line to anything but a point or another line go to the base method,
        /// which throws NotSupportedException in this stub. The library's DistanceTo measures
        /// between any two geometries.
        /// </summary>
        public override double DistanceTo(Geometry other)
        {
            if (!(other is Line line))
                return base.DistanceTo(other);
            // Closest points of two segments: the unclamped solution, clamped to each segment in turn.
            Vector d1 = Direction, d2 = line.Direction, r = Vector.ByTwoPoints(line._start, _start);
            double a = d1.Dot(d1), e = d2.Dot(d2), f = d2.Dot(r), c = d1.Dot(r), b = d1.Dot(d2), denom = a * e - b * b;
            double s = denom > Tolerance ? Math.Clamp((b * f - c * e) / denom, 0, 1) : 0;
            double t = (b * s + f) / e;
            if (t < 0) { t = 0; s = Math.Clamp(-c / a, 0, 1); }
            else if (t > 1) { t = 1; s = Math.Clamp((b - c) / a, 0, 1); }
            return PointAtParameter(s).DistanceTo(line.PointAtParameter(t));
        }

        internal override Geometry[] IntersectPlane(Plane plane)
        {
            double ds = plane.SignedDistance(_start), de = plane.SignedDistance(_end);
            if (Math.Abs(ds) < Tolerance && Math.Abs(de) < Tolerance)
                return new Geometry[] { this };
            if (Math.Abs(ds) < Tolerance)
                return new Geometry[] { _start };
            if (Math.Abs(de) < Tolerance)
                return new Geometry[] { _end };
            return Math.Sign(ds) == Math.Sign(de) ? Array.Empty<Geometry>() : new Geometry[] { PointAtParameter(ds / (ds - de)) };
        }

        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector) => new Line(point(_start), point(_end));

        internal override Point[] ExtentPoints() => new[] { _start, _end };

        public override string ToString() => $"Line(StartPoint = {_start}, EndPoint = {_end}, Direction = {Direction})";
    }
}
