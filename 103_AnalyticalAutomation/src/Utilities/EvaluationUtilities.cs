using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace AnalyticalAutomation.Utilities
{
    /// <summary>
    /// Analytical nodes and connections the evaluation nodes read.
    /// </summary>
    internal static class EvaluationUtilities
    {
        /// <summary>
        /// Ids of the analytical nodes (reference points) at the ends of the element's analytical
        /// curve, or at its point.
        /// </summary>
        public static List<ElementId> GetAnalyticalNodes(AnalyticalElement analyticalElement)
        {
            var nodes = new List<ElementId>();
            var ends = AdjustmentUtilities.GetLocationPoints(analyticalElement);
            if (ends.Count == 0)
                return nodes;
            foreach (var point in new FilteredElementCollector(analyticalElement.Document).OfClass(typeof(ReferencePoint)).Cast<ReferencePoint>())
            {
                if (ends.Any(end => end.IsAlmostEqualTo(point.Position)))
                    nodes.Add(point.Id);
            }
            return nodes;
        }

        /// <summary>
        /// Adds the element's nodes to the first set and the analytical elements sharing a node
        /// with it to the second; recursive, it goes on through those elements.
        /// </summary>
        public static void GetConnectedAnalyticalElements(AnalyticalElement analyticalElement, AnalyticalToPhysicalAssociationManager assocManager,
                                                          HashSet<ElementId> connectedNodes, HashSet<ElementId> connectedElements, bool recursive)
        {
            if (analyticalElement == null)
                return;
            var nodes = GetAnalyticalNodes(analyticalElement).Where(connectedNodes.Add).ToList();
            if (nodes.Count == 0)
                return;
            var others = new FilteredElementCollector(analyticalElement.Document).OfClass(typeof(AnalyticalElement)).Cast<AnalyticalElement>()
                .Where(x => x.Id != analyticalElement.Id && !connectedElements.Contains(x.Id) && GetAnalyticalNodes(x).Intersect(nodes).Any()).ToList();
            foreach (var other in others)
            {
                connectedElements.Add(other.Id);
                if (recursive)
                    GetConnectedAnalyticalElements(other, assocManager, connectedNodes, connectedElements, true);
            }
        }

        /// <summary>
        /// Two analytical elements are vertically aligned when one's ends stand over the other's
        /// in plan.
        /// </summary>
        public static bool GeometriesAreVerticallyAligned(AnalyticalElement first, AnalyticalElement second)
        {
            var firstEnds = AdjustmentUtilities.GetLocationPoints(first);
            var secondEnds = AdjustmentUtilities.GetLocationPoints(second);
            if (firstEnds.Count == 0 || secondEnds.Count == 0)
                return false;
            return firstEnds.Any(a => secondEnds.Any(b => MathComparisonUtils.IsAlmostEqual(a.X, b.X) && MathComparisonUtils.IsAlmostEqual(a.Y, b.Y)));
        }

        /// <summary>
        /// Records the element under the group's level once when any node of the group matches.
        /// </summary>
        public static void CheckAndAddElement<T>(IGrouping<ElementId, T> group, Func<T, bool> predicate, long elementId,
                                                 ref Dictionary<ElementId, List<long>> elements)
        {
            if (!group.Any(predicate))
                return;
            if (!elements.TryGetValue(group.Key, out var ids))
                elements[group.Key] = ids = new List<long>();
            if (!ids.Contains(elementId))
                ids.Add(elementId);
        }
    }
}
