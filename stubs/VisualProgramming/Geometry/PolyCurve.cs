// Stand-in for the visual-programming host's geometry library: PolyCurve, curves joined end to end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    public class PolyCurve : Curve
    {
        private readonly Curve[] _curves;

        private PolyCurve(Curve[] curves)
        {
            _curves = curves;
        }

        public int NumberOfCurves => _curves.Length;

        public override double Length => _curves.Sum(c => c.Length);

        public Curve[] Curves() => _curves.ToArray();

        /// <summary>
        /// Chains the curves end to end, each next curve being the one that touches the chain's end
        /// (reversed when needed) within the tolerance.
        /// </summary>
        public static PolyCurve ByJoinedCurves(IEnumerable<Curve> curves, double joinTolerance = 0.001, bool trimCurves = false, double trimLength = 0)
        {
            // In this stub, trimCurves and trimLength are ignored, so the library's trimming of
            // the curves before joining never happens here.
            var left = curves.Where(c => c != null).SelectMany(c => c is PolyCurve p ? p._curves : new[] { c }).ToList();
            if (left.Count == 0)
                throw new ArgumentException("There are no curves to join.");
            var chain = new List<Curve> { left[0] };
            left.RemoveAt(0);
            while (left.Count > 0)
            {
                var end = chain[chain.Count - 1].EndPoint;
                var start = chain[0].StartPoint;
                var next = left.FirstOrDefault(c => c.StartPoint.DistanceTo(end) <= joinTolerance || c.EndPoint.DistanceTo(end) <= joinTolerance);
                if (next != null)
                {
                    chain.Add(next.StartPoint.DistanceTo(end) <= joinTolerance ? next : next.Reverse());
                    left.Remove(next);
                    continue;
                }
                var previous = left.FirstOrDefault(c => c.EndPoint.DistanceTo(start) <= joinTolerance || c.StartPoint.DistanceTo(start) <= joinTolerance);
                if (previous == null)
                    throw new ArgumentException("The curves do not join into one chain.");
                chain.Insert(0, previous.EndPoint.DistanceTo(start) <= joinTolerance ? previous : previous.Reverse());
                left.Remove(previous);
            }
            return new PolyCurve(chain.ToArray());
        }

        public static PolyCurve ByPoints(IEnumerable<Point> points, bool connectLastToFirst = false)
        {
            var list = points.ToList();
            if (connectLastToFirst)
                list.Add(list[0]);
            return new PolyCurve(Enumerable.Range(0, list.Count - 1).Select(i => (Curve)Line.ByStartPointEndPoint(list[i], list[i + 1])).ToArray());
        }

        public override bool IsClosed => _curves[0].StartPoint.DistanceTo(_curves[_curves.Length - 1].EndPoint) < 0.001;

        public override Vector Normal => Surface.PlaneOf(_curves).Normal;

        /// <summary>The planar region the closed polycurve bounds.</summary>
        public Surface Patch() => Surface.ByPatch(this);

        private (Curve curve, double t) Locate(double param)
        {
            var target = Math.Clamp(param, 0, 1) * Length;
            foreach (var curve in _curves)
            {
                if (target <= curve.Length || curve == _curves[_curves.Length - 1])
                    return (curve, Math.Clamp(target / curve.Length, 0, 1));
                target -= curve.Length;
            }
            throw new InvalidOperationException();
        }

        public override Point PointAtParameter(double param) { var (c, t) = Locate(param); return c.PointAtParameter(t); }

        public override Vector TangentAtParameter(double param) { var (c, t) = Locate(param); return c.TangentAtParameter(t); }

        public override Point ClosestPointTo(Point point) => _curves.Select(c => c.ClosestPointTo(point)).OrderBy(p => p.DistanceTo(point)).First();

        public override double DistanceTo(Geometry other) => _curves.Min(c => c.DistanceTo(other));

        internal override Geometry[] IntersectPlane(Plane plane)
        {
            var result = new List<Geometry>();
            foreach (var geometry in _curves.SelectMany(c => c.IntersectPlane(plane)))
                if (!(geometry is Point p) || !result.OfType<Point>().Any(q => q.IsAlmostEqualTo(p)))
                    result.Add(geometry);
            return result.ToArray();
        }

        public override Curve PullOntoPlane(Plane plane) => new PolyCurve(_curves.Select(c => c.PullOntoPlane(plane)).ToArray());

        public override Curve Reverse() => new PolyCurve(_curves.Reverse().Select(c => c.Reverse()).ToArray());

        internal override Curve Between(double start, double end) => throw new NotSupportedException("The geometry stand-in does not split polycurves.");

        internal override Geometry Transform(Func<Point, Point> point, Func<Vector, Vector> vector) => new PolyCurve(_curves.Select(c => (Curve)c.Transform(point, vector)).ToArray());

        public override string ToString() => $"PolyCurve(NumberOfCurves = {_curves.Length})";
    }
}
