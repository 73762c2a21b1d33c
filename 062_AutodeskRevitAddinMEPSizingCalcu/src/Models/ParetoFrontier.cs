/*
 * Finds which width/height points are dominated, meaning another distinct point is no larger in
 * both coordinates, and returns the rest as the frontier. ComputeDominated does the work with one
 * sort and one scan. The two ComputeFrontier overloads take its complement, the generic one after
 * projecting items to points.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models
{
    public static class ParetoFrontier
    {
        public readonly record struct Point(double W, double H);

        /// <summary>
        /// Indices of points that have a peer with
        /// W' ≤ W, H' ≤ H and not identical. O(n log n).
        ///
        /// Identical points do not dominate each other.
        /// </summary>
        public static HashSet<int> ComputeDominated(IReadOnlyList<Point> points)
        {
            if (points.Count <= 1) return new HashSet<int>();

            var order = Enumerable.Range(0, points.Count).ToArray();

            Array.Sort(order, (a, b) => {
                var byW = points[a].W.CompareTo(points[b].W);
                if (byW != 0) return byW;
                return points[a].H.CompareTo(points[b].H);
            });

            var dominated = new HashSet<int>();

            // Lowest H among all points whose W is strictly smaller than the current group's.
            double? minHAllW1 = null;
            double? bestH2 = null;
            var currentW = points[order[0]].W;

            // Lowest H among earlier points in the current W group; a same-W point dominates only
            // with strictly smaller H, so identical points survive each other.
            double? currentWMinH = null;

            foreach (var idx in order)
            {
                var (w, h) = points[idx];

                if (w > currentW)
                {
                    minHAllW1 = Min(minHAllW1, currentWMinH);
                    currentW = w;
                    currentWMinH = null;
                }

                // Example, sorted (1,2), (1,3), (3,1): (1,3) falls to (1,2) by the equal-W test,
                // and at (3,1) the smaller-W minimum is 2, above 1, so it stays.
                var hasStrictP = minHAllW1.HasValue && minHAllW1.Value <= h;
                var hasEqualWBetterH = currentWMinH.HasValue && currentWMinH.Value < h;
                if (hasStrictP || hasEqualWBetterH)
                    dominated.Add(idx);

                currentWMinH = Math.Min(currentWMinH ?? h, h);
            }

            return dominated;
        }

        public static HashSet<int> ComputeFrontier(IReadOnlyList<Point> points)
        {
            var dominated = ComputeDominated(points);
            var frontier = new HashSet<int>(Enumerable.Range(0, points.Count));
            frontier.ExceptWith(dominated);
            return frontier;
        }

        public static HashSet<T> ComputeFrontier<T>(IReadOnlyList<T> items, Func<T, Point> project)
        {
            var points = items.Select(project).ToList();
            var frontier = ComputeFrontier(points);
            // Indices map back to items; ToHashSet uses T's equality, so equal items collapse into
            // one entry.
            return frontier.Select(i => items[i]).ToHashSet();
        }

        private static double? Min(double? a, double? b) => a switch
        {
            null => b,
            _ when b is null => a,
            _ => Math.Min(a.Value, b.Value),
        };
    }
}
