/*
 * Adjusts analytical members and panels by applying one rule or a rule set, in list order, to a
 * shared node model, then writes the resulting curves and surfaces back to the elements unless
 * previewing. Adjust turns a single rule into a set and folds toggle rules into local flags. For
 * each snap or element-to-element rule it calls PrepareNodalElements and then moves nodes toward
 * levels, grid intersections or other nodes. Nodes and NodalElements are static and shared by
 * every helper here, and Adjust clears them before it returns, so two calls must not overlap.
 */
using Autodesk.DesignScript.Geometry;
using System.Collections.Generic;
using Dynamo.Applications;
using RevitServices.Persistence;
using RevitServices.Transactions;
using AnalyticalAutomation.AnalyticalElements;
using Autodesk.DesignScript.Runtime;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using DynamoServices;
using Revit.GeometryConversion;
using System.Linq;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    [RegisterForTrace]
    public static partial class AnalyticalAdjustment
    {
        /// <summary>
        /// Resolved through RevitShared on every access, so each use sees the document RevitShared
        /// currently holds.
        /// </summary>
        private static Autodesk.Revit.DB.Document Document => RevitShared.Document;

        internal static System.Threading.EventWaitHandle _progressWindowWaitHandle;

        /// <summary>
        /// Dynamo shows each name here as a separate output port, so these strings must match the
        /// keys of every dictionary Adjust returns.
        /// </summary>
        [MultiReturn(new string[] { "AnalyticalElements", "TargetGeometry" })]
        public static Dictionary<string, object> Adjust(
            List<AnalyticalElement> analyticalElements,
            object ruleSet,
            bool preview = false)
        {
            Document.Application.PurgeReleasedAPIObjects();
            // Missing input returns the list unchanged with empty geometry, before any element
            // data is computed or shared state is touched.
            if (analyticalElements == null || ruleSet == null)
            {
                return new Dictionary<string, object>
                {
                    { "AnalyticalElements", analyticalElements },
                    { "TargetGeometry", new List<object>() }
                };
            }
            // Adjustment data is computed once for each non-null element before any rule runs;
            // null entries are skipped here.
            foreach (var element in analyticalElements)
            {
                element?.CalculateAdjustmentData();
            }

            AdjustmentRuleSet adjustmentRuleSet;
            // A single AdjustmentRule is wrapped in a one-rule set; any other object type ends the
            // call with ArgumentException.
            if (ruleSet is AdjustmentRuleSet set)
            {
                adjustmentRuleSet = set;
            }
            else if (ruleSet is AdjustmentRule rule)
            {
                adjustmentRuleSet = new AdjustmentRuleSet
                {
                    AdjustmentRules = new List<AdjustmentRule> { rule }
                };
            }
            else
            {
                throw new System.ArgumentException("Invalid AdjustmentRule");
            }



            // The flags start off on every call and change only as rules are read. Rules run in
            // list order, so a toggle affects only ElementToElement rules that come after it: for
            // [ElementToElement, EnableMiddleConnectionsToCurves], node-to-curve resolution never
            // runs.
            bool enableMiddleConnectionsToCurves = false;
            bool enableMiddleConnectionsToSurfaces = false;
            bool enableVerticalityPreservation = false;
            bool enableHorizontalityPreservation = false;

            var targetGeometries = new List<object>();
            foreach (var item in adjustmentRuleSet.AdjustmentRules)
            {
                // Null rules are skipped, and any rule type not listed below does nothing.
                if (item == null) continue;
                switch (item.Type)
                {
                    case AdjustmentRuleType.EnableMiddleConnectionsToCurves:
                        enableMiddleConnectionsToCurves = true;
                        break;
                    case AdjustmentRuleType.EnableMiddleConnectionsToSurfaces:
                        enableMiddleConnectionsToSurfaces = true;
                        break;
                    case AdjustmentRuleType.DisableMiddleConnectionsToCurves:
                        enableMiddleConnectionsToCurves = false;
                        break;
                    case AdjustmentRuleType.DisableMiddleConnectionsToSurfaces:
                        enableMiddleConnectionsToSurfaces = false;
                        break;
                    case AdjustmentRuleType.EnableVerticalityPreservation:
                        enableVerticalityPreservation = true;
                        break;
                    case AdjustmentRuleType.EnableHorizontalityPreservation:
                        enableHorizontalityPreservation = true;
                        break;
                    case AdjustmentRuleType.DisableVerticalityPreservation:
                        enableVerticalityPreservation = false;
                        break;
                    case AdjustmentRuleType.DisableHorizontalityPreservation:
                        enableHorizontalityPreservation = false;
                        break;

                    case AdjustmentRuleType.SnapToLevel:
                        // Here continue moves on to the next rule rather than leaving the switch,
                        // so a SnapToLevel rule without a level is ignored.
                        if (item.Level == null)
                        {
                            continue;
                        }
                        PrepareNodalElements(analyticalElements);
                        // The level elevation is compared with point Z as it stands, with no unit
                        // conversion here.
                        var z = item.Level.ProjectElevation;
                        foreach (var element in NodalElements)
                        {
                            if (element is NodalCurve curve)
                            {
                                // A curve end moves only when its vertical distance to the level
                                // is within tolerance; X and Y are kept. With tolerance 0.05 and
                                // the level at 3.0, an end at Z 3.02 goes to 3.0 and an end at
                                // 3.10 is passed back unchanged.
                                var startPoint = System.Math.Abs(curve.Curve.StartPoint.Z - z) <= item.Tolerance ? Point.ByCoordinates(curve.Curve.StartPoint.X, curve.Curve.StartPoint.Y, z) : curve.Curve.StartPoint;
                                curve.MoveNode(curve.StartNode, startPoint);
                                // The end point is read after the start node has been moved.
                                var endPoint = System.Math.Abs(curve.Curve.EndPoint.Z - z) <= item.Tolerance ? Point.ByCoordinates(curve.Curve.EndPoint.X, curve.Curve.EndPoint.Y, z) : curve.Curve.EndPoint;
                                curve.MoveNode(curve.EndNode, endPoint);
                            }
                            else if (element is NodalSurface surface)
                            {
                                // Only the surface boundary nodes that lie within tolerance of the
                                // level are moved; the rest stay where they are.
                                foreach (var node in surface.BoundaryNodes)
                                {
                                    if (System.Math.Abs(node.Point.Z - z) <= item.Tolerance)
                                    {
                                        surface.MoveNode(node, Point.ByCoordinates(node.Point.X, node.Point.Y, z));
                                    }
                                }
                            }
                        }
                        // Geometry is rebuilt once, after all nodes for this rule have moved.
                        UpdateGeometries();
                        break;
                    case AdjustmentRuleType.SnapToClosestLevel:
                        // Every Level in the document is collected, whatever its name or type.
                        var allLevels = new Autodesk.Revit.DB.FilteredElementCollector(Document).OfClass(typeof(Autodesk.Revit.DB.Level));
                        var levels = allLevels.ToElements();
                        // With OnlyStructuralLevels set, a level is kept only if its name contains
                        // one of these fixed substrings. string.Contains is case-sensitive here,
                        // so the casing must match exactly.
                        if (item.OnlyStructuralLevels)
                        {
                            levels = levels.Where(l => ((Autodesk.Revit.DB.Level)l).Name.Contains("ŠRPOD_") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("ŠRPOD ") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("_ŠP RD") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains(" ŠP RD") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("_SEC_") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("_S3") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("_S4") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("_S_") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains(" S3") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains(" S4") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains(" S ") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("STR") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("2ID_ST") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("1ID_DIL") ||
                                                       ((Autodesk.Revit.DB.Level)l).Name.Contains("ID_9DFG")).ToList();
                        }
                        // If the filter leaves no levels, the rule is skipped.
                        if (levels.Count == 0)
                        {
                            continue;
                        }

                        // This small value is converted from Revit units and added to the
                        // tolerance in every closest-level test below, widening the snap band
                        // slightly.
                        var offset = DynamoCoreExtensionsTeltaLia.Converter.FromRevit(0.0001);
                        PrepareNodalElements(analyticalElements);
                        foreach (var element in NodalElements)
                        {
                            if (element is NodalCurve curve)
                            {
                                var startPoint = curve.Curve.StartPoint;

                                // Point Z is converted to Revit units, levels are ordered by
                                // absolute distance to it, and the nearest elevation is converted
                                // back. With levels at 0 and 10 and a point at 9.7, the level at
                                // 10 wins. OrderBy is stable, so on a tie the level that comes
                                // first in the collector wins.
                                var z2 = DynamoCoreExtensionsTeltaLia.Converter.FromRevit((levels.OrderBy(level => System.Math.Abs(((Autodesk.Revit.DB.Level)level).ProjectElevation - DynamoCoreExtensionsTeltaLia.Converter.ToRevit(startPoint.Z))).First() as Autodesk.Revit.DB.Level).ProjectElevation);
                                // The nearest level is used only when it lies within tolerance
                                // plus offset; otherwise the start node is not moved.
                                if (System.Math.Abs(z2 - startPoint.Z) <= item.Tolerance + offset)
                                {
                                    curve.MoveNode(curve.StartNode, Point.ByCoordinates(startPoint.X, startPoint.Y, z2));
                                }


                                // The end point is read again after the start node may have moved,
                                // and it gets its own nearest level.
                                var endPoint = curve.Curve.EndPoint;

                                var z3 = DynamoCoreExtensionsTeltaLia.Converter.FromRevit((levels.OrderBy(level => System.Math.Abs(((Autodesk.Revit.DB.Level)level).ProjectElevation - DynamoCoreExtensionsTeltaLia.Converter.ToRevit(endPoint.Z))).First() as Autodesk.Revit.DB.Level).ProjectElevation);
                                if (System.Math.Abs(z3 - endPoint.Z) <= item.Tolerance + offset)
                                {
                                    curve.MoveNode(curve.EndNode, Point.ByCoordinates(endPoint.X, endPoint.Y, z3));
                                }
                            }
                            else if (element is NodalSurface surface)
                            {
                                foreach (var node in surface.BoundaryNodes)
                                {
                                    // Each boundary node finds its own nearest level, so the
                                    // corners of one panel can snap to different levels.
                                    var nodalZ = DynamoCoreExtensionsTeltaLia.Converter.FromRevit((levels.OrderBy(level => System.Math.Abs(((Autodesk.Revit.DB.Level)level).ProjectElevation - DynamoCoreExtensionsTeltaLia.Converter.ToRevit(node.Point.Z))).First() as Autodesk.Revit.DB.Level).ProjectElevation);
                                    if (System.Math.Abs(node.Point.Z - nodalZ) <= item.Tolerance + offset)
                                    {
                                        surface.MoveNode(node, Point.ByCoordinates(node.Point.X, node.Point.Y, nodalZ));
                                    }
                                }
                            }
                        }
                        UpdateGeometries();
                        break;
                    case AdjustmentRuleType.SnapToGrid:
                        if (item.Grid == null)
                        {
                            continue;
                        }

                        // Only grids whose name equals the rule grid's name, compared
                        // case-sensitively, give the curves that nodes snap to.
                        var fec = new Autodesk.Revit.DB.FilteredElementCollector(Document);
                        var grids = fec.OfClass(typeof(Autodesk.Revit.DB.Grid)).ToElements();
                        var curves = new List<Curve>();
                        var intersectionPoints = new List<Point>();
                        foreach (var grid in grids.Cast<Autodesk.Revit.DB.Grid>())
                        {
                            if (!string.Equals(grid.Name, item.Grid.Name, System.StringComparison.InvariantCulture))
                            {
                                continue;
                            }
                            curves.Add(grid.Curve.ToProtoType(true));
                        }
                        // Each named grid curve is intersected with the curve of every grid in the
                        // document. A point is kept only if no point already kept is almost equal
                        // to it.
                        foreach (var curve in curves)
                        {
                            // Grid curves are converted again for each named curve in the outer
                            // loop.
                            foreach (var curve2 in grids.Cast<Autodesk.Revit.DB.Grid>().Select(g => g.Curve.ToProtoType(true)))
                            {
                                if (curve != curve2)
                                {
                                    var ixResult = curve.Intersect(curve2);
                                    if (ixResult.Length > 0)
                                    {
                                        foreach (var resultElement in ixResult)
                                        {
                                            if (resultElement is Point pt && !intersectionPoints.Any(p => p.IsAlmostEqualTo(pt)))
                                            {
                                                intersectionPoints.Add(pt);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Nodal elements are prepared only after the grid geometry is collected;
                        // the intersection points and the named grid curves then go to
                        // ResolveGridsAdjustment with the rule tolerance.
                        PrepareNodalElements(analyticalElements);
                        ResolveGridsAdjustment(intersectionPoints, curves, item.Tolerance);
                        break;

                    case AdjustmentRuleType.SnapToClosestGrid:
                        // Unlike SnapToGrid, every grid in the document takes part and no grid has
                        // to be named in the rule; with no grids the rule is skipped.
                        var fecClosest = new Autodesk.Revit.DB.FilteredElementCollector(Document);
                        var gridsClosest = fecClosest.OfClass(typeof(Autodesk.Revit.DB.Grid)).ToElements();
                        if (gridsClosest.Count == 0) continue;

                        var closestCurves = new List<Curve>();
                        var closestIntersectionPoints = new List<Point>();
                        foreach (var grid in gridsClosest.Cast<Autodesk.Revit.DB.Grid>())
                        {
                            closestCurves.Add(grid.Curve.ToProtoType(true));
                        }
                        // Distinct compares the converted Curve objects using their own equality.
                        closestCurves = closestCurves.Distinct().ToList();
                        if (closestCurves.Count == 0)
                        {
                            continue;
                        }
                        // Each pair is intersected in both orders, and the almost-equal test keeps
                        // each intersection point only once.
                        foreach (var curve in closestCurves)
                        {
                            foreach (var curve2 in closestCurves)
                            {
                                if (curve != curve2)
                                {
                                    var ixResult = curve.Intersect(curve2);
                                    if (ixResult.Length > 0)
                                    {
                                        foreach (var resultElement in ixResult)
                                        {
                                            if (resultElement is Point pt && !closestIntersectionPoints.Any(p => p.IsAlmostEqualTo(pt)))
                                            {
                                                closestIntersectionPoints.Add(pt);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        PrepareNodalElements(analyticalElements);
                        ResolveGridsAdjustment(closestIntersectionPoints, closestCurves, item.Tolerance);
                        break;

                    case AdjustmentRuleType.ElementToElement:
                        // The rule's PrioritySet is passed when the elements are prepared, and
                        // special cases are resolved before nodes are sorted by ascending Weight
                        // for node-to-node resolution.
                        PrepareNodalElements(analyticalElements, item.PrioritySet);
                        ResolveSpecialCases(item.Tolerance);
                        Nodes = Nodes.OrderBy(n => n.Weight).ToList();
                        ResolveNodeToNodeRelations(item.Tolerance, enableVerticalityPreservation, enableHorizontalityPreservation);

                        // The curve and surface stages run only if a toggle earlier in the list
                        // enabled them, and both get the preservation flags as they stand at this
                        // point.
                        if (enableMiddleConnectionsToCurves)
                        {
                            ResolveNodeToCurveRelations(item.Tolerance, enableVerticalityPreservation, enableHorizontalityPreservation);
                        }

                        if (enableMiddleConnectionsToSurfaces)
                        {
                            ResolveNodeToSurfaceRelations(item.Tolerance, enableVerticalityPreservation, enableHorizontalityPreservation);
                        }

                        // Free nodes are resolved last, after every relation stage this rule
                        // enabled.
                        ResolveFreeNodes();
                        break;
                    default:
                        break;
                }
            }


            // Output is built from whatever NodalElements the rules left behind.
            var elements = new List<AnalyticalElement>();
            foreach (var nodalElement in NodalElements)
            {
                if (nodalElement is NodalCurve nodalCurve)
                {
                    try
                    {
                        // In preview the Revit elements are not changed and nothing is added to
                        // elements, so a preview without failures returns an empty
                        // AnalyticalElements list but full TargetGeometry.
                        if (!preview)
                        {
                            var member = (AnalyticalMember)nodalCurve.Element;
                            member.SetCurve(nodalCurve.Curve);
                            elements.Add(member);
                        }
                        targetGeometries.Add(nodalCurve.Curve);
                    }
                    catch (System.Exception)
                    {
                        // If casting or SetCurve fails, the member is returned with its existing
                        // Curve, so each nodal curve still gives one geometry entry.
                        var member = (AnalyticalMember)nodalCurve.Element;
                        elements.Add(member);
                        targetGeometries.Add(member.Curve);
                    }

                }
                else if (nodalElement is NodalSurface nodalSurface)
                {
                    try
                    {
                        if (!preview)
                        {
                            var panel = (AnalyticalPanel)nodalSurface.Element;
                            panel.SetSurface(nodalSurface.Surface);
                            elements.Add(panel);
                        }
                        // Panel geometry is returned as its perimeter curves, not as the surface
                        // itself.
                        targetGeometries.Add(nodalSurface.Surface.PerimeterCurves());
                    }
                    catch
                    {
                        // On failure the panel is returned unchanged with its current perimeter.
                        var panel = (AnalyticalPanel)nodalSurface.Element;
                        elements.Add(panel);
                        targetGeometries.Add(panel.Surface.PerimeterCurves());
                    }
                }
            }
            // The shared node state and the RevitShared cache are cleared so the next call starts
            // from empty collections.
            Nodes.Clear();
            NodalElements.Clear();
            RevitShared.ClearCache();

            return new Dictionary<string, object>
            {
                { "AnalyticalElements", elements },
                { "TargetGeometry", targetGeometries }
            };
        }

        /// <summary>
        /// Hidden from the Dynamo library; it always returns null.
        /// </summary>
        [IsVisibleInDynamoLibrary(false)]
        public static object Null()
        {
            return null;
        }

        /// <summary>
        /// Returns the existing node whose point is almost equal to the given point, or creates
        /// one. An existing node takes the larger weight (2 then 5 gives 5; 5 then 2 stays 5) and
        /// gets the element added to its joining list, even if it is already there. A new node
        /// starts with only this element, and Last returns it because it was just added.
        /// </summary>
        private static Node AddNode(Point point, NodalElement element, double weight)
        {
            var searchNode = Nodes.Where(n => n.Point.IsAlmostEqualTo(point)).FirstOrDefault();
            if (searchNode == null)
            {
                Nodes.Add(new Node(point, weight) { JoiningElements = new List<NodalElement>() { element } });
                return Nodes.Last();
            }
            else
            {
                if (searchNode.Weight <= weight)
                {
                    searchNode.Weight = weight;
                }
                searchNode.JoiningElements.Add(element);
                return searchNode;
            }
        }

        /// <summary>
        /// Folds joiningNode into toNode. If the two already share an element, as the two ends of
        /// one curve do, nothing is merged, so an element is never collapsed onto itself.
        /// </summary>
        private static void JoinNodes(ref Node joiningNode, Node toNode)
        {
            var intersection = joiningNode.JoiningElements.Intersect(toNode.JoiningElements);
            if (intersection != null && intersection.Count() > 0)
            {
                return;
            }
            // Joining lists are merged and deduplicated, then every nodal element redirects
            // references from the old node to toNode.
            toNode.JoiningElements.AddRange(joiningNode.JoiningElements);
            toNode.JoiningElements = toNode.JoiningElements.Distinct().ToList();
            foreach (var element in NodalElements)
            {
                element.UpdateNode(joiningNode, toNode);
            }
            // The merged node's slot is set to null instead of being removed, so the index loops
            // of the caller stay valid; the parameterless JoinNodes removes the nulls afterwards.
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i] == joiningNode)
                {
                    Nodes[i] = null;
                    break;
                }
            }
        }

        /// <summary>
        /// Compares every pair of nodes whose points are almost equal and keeps the heavier one; on
        /// equal weight Nodes[i] is kept.
        /// </summary>
        private static void JoinNodes()
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i] == null) continue;
                for (int j = 0; j < Nodes.Count; j++)
                {
                    // Nodes[i] is checked again inside the inner loop because an earlier j may
                    // already have merged it away and nulled its slot.
                    if (i != j && Nodes[i] != null && Nodes[j] != null && Nodes[i].Point.IsAlmostEqualTo(Nodes[j].Point))
                    {
                        var mainNode = Nodes[i].Weight >= Nodes[j].Weight ? Nodes[i] : Nodes[j];
                        var joinNode = Nodes[i].Weight >= Nodes[j].Weight ? Nodes[j] : Nodes[i];

                        JoinNodes(ref joinNode, mainNode);
                    }
                }
            }
            // Nulls left by merging are removed only after both loops have finished.
            Nodes.RemoveAll(n => n == null);
        }

        /// <summary>
        /// Rebuilds Nodes from scratch with no sharing. Each curve gets its own start and end node
        /// at the curve's weight, and each surface gets one boundary node per perimeter curve start
        /// point. Coincident points therefore stay as separate nodes until they are joined.
        /// </summary>
        private static void DisjoinNodes()
        {
            Nodes = new List<Node>();
            foreach (var element in NodalElements)
            {
                if (element is NodalCurve curve)
                {
                    var startNode = new Node(curve.Curve.StartPoint, curve.Weight) { JoiningElements = new List<NodalElement>() { curve } };
                    curve.StartNode = startNode;
                    Nodes.Add(startNode);
                    var endNode = new Node(curve.Curve.EndPoint, curve.Weight) { JoiningElements = new List<NodalElement>() { curve } };
                    curve.EndNode = endNode;
                    Nodes.Add(endNode);
                }
                else if (element is NodalSurface surface)
                {
                    surface.BoundaryNodes = new List<Node>();
                    foreach (var point in surface.Surface.PerimeterCurves().Select(v => v.StartPoint))
                    {
                        var node = new Node(point, surface.Weight) { JoiningElements = new List<NodalElement>() { surface } };
                        surface.BoundaryNodes.Add(node);
                        Nodes.Add(node);
                    }
                }
            }
        }
    }
}
