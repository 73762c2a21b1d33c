// Stand-in for the visual-programming host's geometry library: the circular curves' common geometry (arcs and circles).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    /// <summary>A circular curve: centre, radius, normal, the direction of its start and its sweep (counter-clockwise about the normal).</summary>
    public abstract class CircularCurve : Curve
    {
        private protected readonly Point _center;
        private protected readonly Vector _normal, _xAxis;
        private protected readonly double _radius, _sweep;

        private protected CircularCurve(Point center, double radius, Vector normal, Vector xAxis, double sweep)
        {
            if (radius < Tolerance)
                throw new ArgumentException("The radius is zero.");
            _center = center;
            _radius = radius;
            _normal = normal.Normalized();
            _xAxis = xAxis.Subtract(_normal.Scale(xAxis.Dot(_normal))).Normalized();
            _sweep = sweep;
        }

        public Point CenterPoint => _center;

        public double Radius => _radius;

        public override Vector Normal => _normal;

        public override double Length => _radius * _sweep;

        private Vector YAxis => _normal.Cross(_xAxis);

        public override Point PointAtParameter(double param)
        {
            var angle = param * _sweep;
            return _center.Add(_xAxis.Scale(_radius * Math.Cos(angle))).Add(YAxis.Scale(_radius * Math.Sin(angle)));
        }

        public override Vector TangentAtParameter(double param)
        {
            var angle = param * _sweep;
            return _xAxis.Scale(-Math.Sin(angle)).Add(YAxis.Scale(Math.Cos(angle))).Normalized();
        }

        /// <summary>The angle of the point about the normal from the start, 0 to 2π.</summary>
        private protected double AngleOf(Point point)
        {
            var d = Vector.ByTwoPoints(_center, point);
            var angle = Math.Atan2(d.Dot(YAxis), d.Dot(_xAxis));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public override double ParameterAtPoint(Point point)
        {
            var angle = AngleOf(point);
            if (angle <= _sweep + Tolerance)
                return Math.Min(angle / _sweep, 1);
            // Outside the span: the nearer end.
            return PointAtParameter(0).DistanceTo(point) <= PointAtParameter(1).DistanceTo(point) ? 0 : 1;
        }

        internal override Geometry[] IntersectPlane(Plane plane)
        {
            // Points c + r(cos a x + sin a y) with n·(p - o) = 0: A cos a + B sin a = C.
            double a = _radius * _xAxis.Dot(plane.Normal), b = _radius * YAxis.Dot(plane.Normal), c = -plane.SignedDistance(_center);
            var amplitude = Math.Sqrt(a * a + b * b);
            if (amplitude < Tolerance)
                return Math.Abs(c) < Tolerance ? new Geometry[] { this } : Array.Empty<Geometry>();
            if (Math.Abs(c) > amplitude + Tolerance)
                return Array.Empty<Geometry>();
            double phase = Math.Atan2(b, a), offset = Math.Acos(Math.Clamp(c / amplitude, -1, 1));
            var points = new List<Point>();
            foreach (var angle in new[] { phase + offset, phase - offset })
            {
                var normalised = (angle % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
                if (normalised <= _sweep + Tolerance || normalised >= 2 * Math.PI - Tolerance)
                {
                    var point = _center.Add(_xAxis.Scale(_radius * Math.Cos(normalised))).Add(YAxis.Scale(_radius * Math.Sin(normalised)));
                    if (!points.Any(p => p.IsAlmostEqualTo(point)))
                        points.Add(point);
                }
            }
            return points.ToArray();
        }

        internal override Curve Between(double start, double end)
        {
            var from = PointAtParameter(start);
            return Arc.Create(_center, _radius, _normal, Vector.ByTwoPoints(_center, from), (end - start) * _sweep);
        }
    }
}
