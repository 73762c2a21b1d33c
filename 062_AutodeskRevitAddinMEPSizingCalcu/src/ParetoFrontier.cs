using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// Identifies rectangular (Width x Height) sizes that lie on the lower Pareto
/// frontier: no other size is both at most as wide and at most as tall while
/// being strictly smaller in at least one dimension. Returned as indices into the
/// input list. Within a group of rectangles that share the same width, only the
/// smallest one is kept — the larger ones are dropped.
/// </summary>
public static class ParetoFrontier
{
    /// <summary>A (Width, Height) point in any consistent units.</summary>
    public readonly record struct Point(double W, double H);

    /// <summary>
    /// Returns the indices of the Pareto-dominated points: those for which some
    /// other point is narrower with a smaller-or-equal height, or has the same
    /// width with a strictly smaller height. The complementary set — returned by
    /// <see cref="ComputeFrontier"/> — is the Pareto frontier.
    ///
    /// Algorithm:
    ///   1. Sort by W ascending; tie-break by H ascending.
    ///   2. Walk in that order. Within each W-group (same W up to <paramref name="tol"/>),
    ///      drop any cell whose H is dominated by either (a) some H' ≤ H in a
    ///      strictly-smaller-W group, or (b) some H' &lt; H in the same group.
    ///
    /// For a group of identical-W rectangles, the one with the smallest H is
    /// kept and every larger one is dropped.
    /// </summary>
    public static HashSet<int> ComputeDominated(
        IReadOnlyList<Point> points,
        double tol = 1e-9)
    {
        // With zero or one point no other point exists to dominate it, and order[0] below would
        // also throw on an empty list.
        if (points.Count <= 1)
            return [];  // nothing can be dominated

        var order = Enumerable.Range(0, points.Count).ToArray();
        // Sorting by width, then height, puts the lowest height of each width group first, so
        // later members of the group are judged against it.
        Array.Sort(order, (a, b) =>
        {
            int cmp = points[a].W.CompareTo(points[b].W);
            return cmp != 0 ? cmp : points[a].H.CompareTo(points[b].H);
        });

        var dominated    = new HashSet<int>();
        // MaxValue means "no earlier group yet", so nothing in the first group can be hidden by a
        // previous group.
        double minHInPrevWGroup = double.MaxValue;
        double wGroupW          = points[order[0]].W;
        double minHInCurWGroup  = double.MaxValue;

        foreach (int i in order)
        {
            double ew = points[i].W;
            double eh = points[i].H;

            // Close groups whose W differs by more than tolerance.
            if (ew > wGroupW + tol)
            {
                // The closing group's minimum is folded into the running minimum of all narrower
                // groups before the new group starts.
                minHInPrevWGroup = Math.Min(minHInPrevWGroup, minHInCurWGroup);
                // A group is anchored at its first width; points within tol of that anchor join
                // it, so drift never chains across several tol steps.
                wGroupW = ew;
                minHInCurWGroup = double.MaxValue;
            }

            // Pareto-dominated by something in current group or previous groups?
            bool hidesInPrevGroup = minHInPrevWGroup <= eh + tol;
            // Strictly lower with tol, so equal-height duplicates in one group are all kept; e.g.
            // heights 10, 10, 12 at one width keep both 10s and drop 12.
            bool hidesInCurGroup  = minHInCurWGroup  <  eh - tol;

            if (hidesInPrevGroup || hidesInCurGroup)
                dominated.Add(i);

            // Updated after the test so a point is never compared with its own height.
            minHInCurWGroup = Math.Min(minHInCurWGroup, eh);
        }

        return dominated;
    }

    /// <summary>
    /// Returns the indices of the Pareto optimal frontier. For a group of
    /// identical-W rectangles, the smallest one is kept and the larger ones dropped.
    /// </summary>
    public static HashSet<int> ComputeFrontier(
        IReadOnlyList<Point> points,
        double tol = 1e-9)
    {
        // The frontier is the complement of the dominated set; e.g. (10,20), (10,30), (20,20) keep
        // only (10,20).
        var dominated = ComputeDominated(points, tol);
        var result = new HashSet<int>(Enumerable.Range(0, points.Count));
        result.ExceptWith(dominated);
        return result;
    }

    /// <summary>
    /// Convenience overload for callers that hold richer record types
    /// (e.g. <see cref="Profile"/>) rather than raw (W, H) pairs. The projection
    /// is performed inside so callers do not need to materialise the conversion.
    /// </summary>
    public static HashSet<T> ComputeFrontier<T>(
        IReadOnlyList<T> items,
        Func<T, Point> project,
        double tol = 1e-9)
    {
        // Projected once into a list so index i refers to the same position in items and points.
        var points = items.Select(project).ToList();
        // Returns a set of items, so duplicate items that compare equal collapse into one entry.
        return ComputeFrontier(points, tol).Select(i => items[i]).ToHashSet();
    }
}
