// Stand-in for the visual-programming host's geometry library: Curve, parameterised from 0 at its start to 1 at its end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public abstract class Curve : Geometry
    {
        private const int SampleCount = 64;

        public abstract Point PointAtParameter(double param);

        /// <summary>The unit tangent.</summary>
        public abstract Vector TangentAtParameter(double param);

        public abstract double Length { get; }

        public Point StartPoint => PointAtParameter(0);

        public Point EndPoint => PointAtParameter(1);

        public virtual bool IsClosed => StartPoint.IsAlmostEqualTo(EndPoint);

        /// <summary>The normal of the curve's plane; a line has none.</summary>
        public virtual Vector Normal => throw new InvalidOperationException("The curve is not planar with a defined normal.");

        public abstract Curve Reverse();

        /// <summary>The curve projected along the plane's normal onto the plane (lines and arcs; a polycurve piece by piece).</summary>
        public virtual Curve PullOntoPlane(Plane plane)
        {
            // Only lines and arcs are pulled here, and any other curve throws; the real library
            // projects curves of every kind onto the plane.
            switch (this)
            {
                case Line _:
                    return Line.ByStartPointEndPoint(plane.ClosestPointTo(StartPoint), plane.ClosestPointTo(EndPoint));
                case Arc _:
                    return Arc.ByThreePoints(plane.ClosestPointTo(StartPoint), plane.ClosestPointTo(PointAtParameter(0.5)), plane.ClosestPointTo(EndPoint));
                default:
                    throw new NotSupportedException($"The geometry stand-in pulls lines and arcs only, not {GetType().Name}.");
            }
        }

        /// <summary>
        /// Every curve that does not override these throws here, while the real library extends
        /// open curves of any kind, arcs among them, and refuses only closed ones.
        /// </summary>
        public virtual Curve ExtendStart(double distance) => throw new NotSupportedException($"The geometry stand-in extends lines only, not {GetType().Name}.");

        public virtual Curve ExtendEnd(double distance) => throw new NotSupportedException($"The geometry stand-in extends lines only, not {GetType().Name}.");

        /// <summary>The part between two parameters.</summary>
        internal abstract Curve Between(double start, double end);

        /// <summary>The parameter of the curve's point closest to the point.</summary>
        public virtual double ParameterAtPoint(Point point)
        {
            var best = Enumerable.Range(0, SampleCount + 1).Select(i => (double)i / SampleCount)
                .OrderBy(t => PointAtParameter(t).DistanceTo(point)).First();
            double lo = Math.Max(0, best - 1.0 / SampleCount), hi = Math.Min(1, best + 1.0 / SampleCount);
            for (var i = 0; i < 60; i++)
            {
                double a = lo + (hi - lo) / 3, b = hi - (hi - lo) / 3;
                if (PointAtParameter(a).DistanceTo(point) < PointAtParameter(b).DistanceTo(point))
                    hi = b;
                else
                    lo = a;
            }
            return (lo + hi) / 2;
        }

        public override Point ClosestPointTo(Point point) => PointAtParameter(ParameterAtPoint(point));

        /// <summary>
        /// Between two curves or other shapes the result here is a sampled least distance and can
        /// exceed the true one, which the real library computes exactly.
        /// </summary>
        public override double DistanceTo(Geometry other)
        {
            if (other is Point point)
                return ClosestPointTo(point).DistanceTo(point);
            if (other is Plane plane)
                return plane.DistanceTo(this);
            // Sampled along this curve, each sample measured exactly to the other geometry.
            return Samples().Min(p => other.DistanceTo(p));
        }

        /// <summary>The pieces between the points where the plane crosses the curve.</summary>
        public Geometry[] Split(Plane plane)
        {
            var cuts = IntersectPlane(plane).OfType<Point>().Select(ParameterAtPoint).Where(t => t > Tolerance && t < 1 - Tolerance).Distinct().OrderBy(t => t).ToList();
            if (IsClosed)
            {
                if (cuts.Count < 2)
                    return new Geometry[] { this };
                var pieces = new List<Geometry>();
                for (var i = 0; i < cuts.Count - 1; i++)
                    pieces.Add(Between(cuts[i], cuts[i + 1]));
                pieces.Add(Between(cuts[cuts.Count - 1], cuts[0] + 1));
                return pieces.ToArray();
            }
            var bounds = new List<double> { 0 };
            bounds.AddRange(cuts);
            bounds.Add(1);
            return Enumerable.Range(0, bounds.Count - 1).Select(i => (Geometry)Between(bounds[i], bounds[i + 1])).ToArray();
        }

        /// <summary>The points where the curve crosses the plane, or the curve when it lies in it.</summary>
        internal virtual Geometry[] IntersectPlane(Plane plane)
        {
            var samples = Enumerable.Range(0, SampleCount + 1).Select(i => (double)i / SampleCount).ToList();
            var distances = samples.Select(t => plane.SignedDistance(PointAtParameter(t))).ToList();
            if (distances.All(d => Math.Abs(d) < Tolerance))
                return new Geometry[] { this };
            var points = new List<Point>();
            for (var i = 0; i < samples.Count; i++)
            {
                if (Math.Abs(distances[i]) < Tolerance)
                    points.Add(PointAtParameter(samples[i]));
                else if (i > 0 && Math.Abs(distances[i - 1]) >= Tolerance && Math.Sign(distances[i]) != Math.Sign(distances[i - 1]))
                {
                    double lo = samples[i - 1], hi = samples[i];
                    for (var k = 0; k < 60; k++)
                    {
                        var mid = (lo + hi) / 2;
                        if (Math.Sign(plane.SignedDistance(PointAtParameter(mid))) == Math.Sign(distances[i - 1]))
                            lo = mid;
                        else
                            hi = mid;
                    }
                    points.Add(PointAtParameter((lo + hi) / 2));
                }
            }
            return points.Where((p, i) => !points.Take(i).Any(q => q.IsAlmostEqualTo(p))).ToArray();
        }

        internal IEnumerable<Point> Samples() => Enumerable.Range(0, SampleCount + 1).Select(i => PointAtParameter((double)i / SampleCount));

        internal override Point[] ExtentPoints() => Samples().ToArray();
    }
}
