// Stand-in for the CAD host's data-model API: CurveIntersectResult, where two lines or arcs meet.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveIntersectResult : APIObject
    {
        private const double Tolerance = 1.0e-7;
        private readonly List<CurveOverlapPoint> m_overlaps;

        private CurveIntersectResult(SetComparisonResult result, List<CurveOverlapPoint> overlaps)
        {
            Result = result;
            m_overlaps = overlaps;
        }

        public SetComparisonResult Result { get; }

        /// <summary>Where the curves meet; none for curves that do not cross.</summary>
        public IList<CurveOverlapPoint> GetOverlaps() => m_overlaps ?? new List<CurveOverlapPoint>();

        /// <summary>How two lines on one infinite line cover each other: Subset (the first lies within the second), Superset, else Equal.</summary>
        private static SetComparisonResult Containment(Line first, Line second)
        {
            (double Start, double End) Extent(Line l)
            {
                if (!l.IsBound) return (double.NegativeInfinity, double.PositiveInfinity);
                double a = l.GetEndPoint(0).Subtract(first.Origin).DotProduct(first.Direction), b = l.GetEndPoint(1).Subtract(first.Origin).DotProduct(first.Direction);
                return (Math.Min(a, b), Math.Max(a, b));
            }
            var (s1, e1) = Extent(first);
            var (s2, e2) = Extent(second);
            bool Same(double x, double y) => x == y || Math.Abs(x - y) < Tolerance;
            if (Same(s1, s2) && Same(e1, e2)) return SetComparisonResult.Equal;
            if (s1 >= s2 - Tolerance && e1 <= e2 + Tolerance) return SetComparisonResult.Subset;
            if (s2 >= s1 - Tolerance && e2 <= e1 + Tolerance) return SetComparisonResult.Superset;
            // Lines on one line that only partly cover each other (or not at all) count as Equal: the stand-in gives no overlap points for them.
            return SetComparisonResult.Equal;
        }

        internal static CurveIntersectResult Compute(Curve first, Curve second)
        {
            // After this swap, an arc passed first and a line passed second report FirstParameter
            // on the line and SecondParameter on the arc. That is the reverse of Revit, where
            // FirstParameter belongs to the curve Intersect is called on.
            if (first is Arc && second is Line)
                (first, second) = (second, first);
            List<XYZ> candidates;
            if (first is Line l1 && second is Line l2)
            {
                XYZ cross = l1.Direction.CrossProduct(l2.Direction);
                XYZ between = l2.Origin.Subtract(l1.Origin);
                if (cross.IsZeroLength())
                {
                    bool coincident = between.CrossProduct(l1.Direction).GetLength() < Tolerance;
                    return new CurveIntersectResult(coincident ? Containment(l1, l2) : SetComparisonResult.Disjoint, null);
                }
                // Closest point of line 1 to line 2; it is a crossing only when the lines are coplanar.
                double t = between.CrossProduct(l2.Direction).DotProduct(cross) / cross.DotProduct(cross);
                candidates = new List<XYZ> { l1.Origin.Add(l1.Direction.Multiply(t)) };
            }
            else if (first is Line line && second is Arc arc)
            {
                candidates = new List<XYZ>();
                double along = line.Direction.DotProduct(arc.Normal);
                if (Math.Abs(along) > Tolerance)
                    candidates.Add(line.Origin.Add(line.Direction.Multiply(arc.Center.Subtract(line.Origin).DotProduct(arc.Normal) / along)));
                else
                {
                    XYZ foot = line.Origin.Add(line.Direction.Multiply(arc.Center.Subtract(line.Origin).DotProduct(line.Direction)));
                    double d = foot.DistanceTo(arc.Center);
                    double h = Math.Sqrt(Math.Max(0, arc.Radius * arc.Radius - d * d));
                    candidates.Add(foot.Add(line.Direction.Multiply(h)));
                    candidates.Add(foot.Subtract(line.Direction.Multiply(h)));
                }
            }
            else if (first is Arc a1 && second is Arc a2)
            {
                candidates = new List<XYZ>();
                XYZ between = a2.Center.Subtract(a1.Center);
                double d = between.GetLength();
                if (d < Tolerance)
                {
                    bool same = Math.Abs(a1.Radius - a2.Radius) < Tolerance && a1.Normal.CrossProduct(a2.Normal).IsZeroLength();
                    return new CurveIntersectResult(same ? SetComparisonResult.Equal : SetComparisonResult.Disjoint, null);
                }
                XYZ u = between.Divide(d);
                double a = (a1.Radius * a1.Radius - a2.Radius * a2.Radius + d * d) / (2 * d);
                double h = Math.Sqrt(Math.Max(0, a1.Radius * a1.Radius - a * a));
                XYZ mid = a1.Center.Add(u.Multiply(a));
                XYZ side = a1.Normal.CrossProduct(u).Normalize();
                candidates.Add(mid.Add(side.Multiply(h)));
                candidates.Add(mid.Subtract(side.Multiply(h)));
            }
            else
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "Only lines and arcs can be intersected.");

            var overlaps = new List<CurveOverlapPoint>();
            foreach (XYZ point in candidates)
            {
                // Project keeps to the bounds, so a point outside them is at a distance.
                if (first.Project(point).Distance < Tolerance && second.Project(point).Distance < Tolerance &&
                    !overlaps.Exists(o => o.Point.IsAlmostEqualTo(point, Tolerance)))
                    overlaps.Add(new CurveOverlapPoint(point, first.Project(point).Parameter, second.Project(point).Parameter));
            }
            return new CurveIntersectResult(overlaps.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint, overlaps);
        }
    }
}
