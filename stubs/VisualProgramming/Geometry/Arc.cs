// Stand-in for the visual-programming host's geometry library: Arc, a circular arc.
using System;

namespace Autodesk.DesignScript.Geometry
{
    public class Arc : CircularCurve
    {
        private Arc(Point center, double radius, Vector normal, Vector xAxis, double sweep) : base(center, radius, normal, xAxis, sweep)
        {
        }

        public double SweepAngle => _sweep * 180 / Math.PI;

        internal static Arc Create(Point center, double radius, Vector normal, Vector xAxis, double sweep) => new Arc(center, radius, normal, xAxis, sweep);

        /// <summary>The arc from the first point through the second to the third.</summary>
        public static Arc ByThreePoints(Point firstPoint, Point secondPoint, Point thirdPoint)
        {
            Vector a = Vector.ByTwoPoints(firstPoint, secondPoint), b = Vector.ByTwoPoints(firstPoint, thirdPoint), n = a.Cross(b);
            if (n.Length < Tolerance)
                throw new ArgumentException("The points are collinear.");
            // Circumcentre: p1 + ((|a|² b - |b|² a) × n... written as ((a·a)(b×n) + (b·b)(n×a)) / 2|n|².
            var toCenter = b.Cross(n).Scale(a.Dot(a)).Add(n.Cross(a).Scale(b.Dot(b))).Scale(1 / (2 * n.Dot(n)));
            var center = firstPoint.Add(toCenter);
            var radius = toCenter.Length;
            var normal = n.Normalized();
            var arc = new Arc(center, radius, normal, Vector.ByTwoPoints(center, firstPoint), 2 * Math.PI);
            return new Arc(center, radius, normal, Vector.ByTwoPoints(center, firstPoint), arc.AngleOf(thirdPoint));
        }

        /// <summary>The arc about the centre from the start point to the end point's direction, turning the shorter way.</summary>
        public static Arc ByCenterPointStartPointEndPoint(Point centerPoint, Point startPoint, Point endPoint)
        {
            Vector s = Vector.ByTwoPoints(centerPoint, startPoint), e = Vector.ByTwoPoints(centerPoint, endPoint), n = s.Cross(e);
            if (n.Length < Tolerance)
                throw new ArgumentException("The start and end points are collinear with the centre.");
            return new Arc(centerPoint, s.Length, n, s, s.AngleWithVector(e) * Math.PI / 180);
        }

        public override Curve Reverse() => new Arc(_center, _radius, _normal.Reverse(), Vector.ByTwoPoints(_center, EndPoint), _sweep);

        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector) => new Arc(point(_center), _radius, vector(_normal), vector(_xAxis), _sweep);

        public override string ToString() => FormattableString.Invariant($"Arc(Normal = {_normal}, CenterPoint = {_center}, Radius = {_radius:0.000}, StartAngle = 0.000, SweepAngle = {SweepAngle:0.000})");
    }
}
