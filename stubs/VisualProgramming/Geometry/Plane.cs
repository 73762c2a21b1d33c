// Stand-in for the visual-programming host's geometry library: Plane, an infinite plane with an origin and axes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public class Plane : Geometry
    {
        private readonly Point _origin;
        private readonly Vector _normal, _xAxis;

        private Plane(Point origin, Vector normal, Vector xAxis)
        {
            _origin = origin;
            _normal = normal.Normalized();
            if (_normal.Length < Tolerance)
                throw new ArgumentException("The plane's normal has no length.");
            _xAxis = (xAxis ?? AnyPerpendicular(_normal)).Normalized();
        }

        public Point Origin => _origin;

        public Vector Normal => _normal;

        public Vector XAxis => _xAxis;

        public Vector YAxis => _normal.Cross(_xAxis);

        public static Plane ByOriginNormal(Point origin, Vector normal) => new Plane(origin, normal, null);

        public static Plane ByOriginXAxisYAxis(Point origin, Vector xAxis, Vector yAxis) => new Plane(origin, xAxis.Cross(yAxis), xAxis);

        public static Plane ByThreePoints(Point p1, Point p2, Point p3) => new Plane(p1, Vector.ByTwoPoints(p1, p2).Cross(Vector.ByTwoPoints(p1, p3)), Vector.ByTwoPoints(p1, p2));

        public static Plane XY() => new Plane(Point.Origin(), Vector.ZAxis(), Vector.XAxis());

        /// <summary>The signed distance of the point along the normal.</summary>
        internal double SignedDistance(Point point) => Vector.ByTwoPoints(_origin, point).Dot(_normal);

        public override Point ClosestPointTo(Point point) => point.Subtract(_normal.Scale(SignedDistance(point)));

        public override double DistanceTo(Geometry other)
        {
            switch (other)
            {
                case Point point:
                    return Math.Abs(SignedDistance(point));
                case Curve curve:
                    var samples = curve.Samples();
                    var distances = samples.Select(SignedDistance).ToList();
                    return distances.Any(d => d <= 0) && distances.Any(d => d >= 0) ? 0 : distances.Min(Math.Abs);
                default:
                    return base.DistanceTo(other);
            }
        }

        /// <summary>
        /// Points where a curve crosses the plane (the curve itself when it lies in the plane), the
        /// lines where a planar region crosses it, the line where another plane crosses it.
        /// </summary>
        public override Geometry[] Intersect(Geometry other)
        {
            switch (other)
            {
                case Plane plane:
                    var direction = _normal.Cross(plane.Normal);
                    if (direction.Length < Tolerance)
                        return Array.Empty<Geometry>();
                    // A point on both planes: from this origin along the in-plane direction towards the other plane.
                    var inPlane = _normal.Cross(direction).Normalized();
                    var t = -plane.SignedDistance(_origin) / inPlane.Dot(plane.Normal);
                    var point = _origin.Add(inPlane.Scale(t));
                    return new Geometry[] { Line.ByStartPointEndPoint(point, point.Add(direction.Normalized())) };
                case Curve curve:
                    return curve.IntersectPlane(this);
                case Surface surface:
                    return surface.IntersectPlane(this);
                default:
                    return base.Intersect(other);
            }
        }

        internal static Vector AnyPerpendicular(Vector normal)
        {
            var n = normal.Normalized();
            return (Math.Abs(n.Z) > 0.9 ? Vector.YAxis() : Vector.ZAxis()).Cross(n).Normalized();
        }

        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector) => new Plane(point(_origin), vector(_normal), vector(_xAxis));

        internal override Point[] ExtentPoints() => new[] { _origin };

        /// <summary>Coordinates of the point in the plane's axes.</summary>
        internal (double u, double v) ToLocal(Point point)
        {
            var d = Vector.ByTwoPoints(_origin, point);
            return (d.Dot(_xAxis), d.Dot(YAxis));
        }

        internal Point FromLocal(double u, double v) => _origin.Add(_xAxis.Scale(u)).Add(YAxis.Scale(v));

        public override string ToString() => $"Plane(Origin = {_origin}, Normal = {_normal})";
    }
}
