/*
 * Snaps the edges of floor analytical surfaces onto reference planes tied to the walls and framing
 * they join, and models analytical members and panels as a graph of shared end and corner nodes.
 * AlignFloorsToSupports pairs each input element with its geometry and keeps the floors. For each
 * floor with a single outer surface, it projects edges onto the planes of joined elements,
 * subtracts the inner surfaces again and stores the new surface in the same map it returns. In the
 * graph part, curve and panel wrappers create their nodes through AddNode at construction. Moving
 * a node's point changes nothing until UpdateElements rebuilds each joined geometry from the
 * current node points.
 */
using AnalyticalAutomation.Utilities;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using Dynamo.Graph.Nodes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using DynamoCoreExtensionsTeltaLia;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using static AnalyticalAutomation.Utilities.AdjustmentUtilities;

using AAElement = AnalyticalAutomation.AnalyticalElements.AnalyticalElement;
using AAMember = AnalyticalAutomation.AnalyticalElements.AnalyticalMember;
using AAPanel = AnalyticalAutomation.AnalyticalElements.AnalyticalPanel;
using DBDocument = Autodesk.Revit.DB.Document;
using DSElement = Revit.Elements.Element;
using DSElementWrapper = Revit.Elements.ElementWrapper;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Line = Autodesk.DesignScript.Geometry.Line;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Point = Autodesk.DesignScript.Geometry.Point;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    /// <summary>
    /// Analytical element adjustment tool 
    /// </summary>
    public static partial class AnalyticalAdjustment
    {
        [MultiReturn(new[] { "structuralElements", "geometry" })]
        [NodeName("Align floors to support Elements")]
        [NodeCategory("Align")]
        public static Dictionary<string, object> AlignFloorsToSupports(List<DSElement> structuralElements,
            List<Geometry> geometry, List<Plane> referencePlanes,
            List<List<long>> idsOnRefPlane, List<Utilities.ElementGeometricalData> geomData,
            double analyticalPanelAlignmentFactor)
        {
            // Snap distance: the cluster spacing, converted with FromRevit, times the caller's
            // factor; a converted spacing of 1.0 with a factor of 0.5 gives 0.5.
            double projectionThreshold = InPlanAlignment.GridLineCluster.MinDistanceBetweenClustersInFeet.FromRevit() * analyticalPanelAlignmentFactor;
            // The handle returned here is passed to TracingEnd after the main loop.
            var shared = RevitShared.TracingStart();
            Document.Application.PurgeReleasedAPIObjects();
            // Without usable input the lists go back unchanged, so the node still returns both
            // outputs.
            if (structuralElements == null || geometry == null || structuralElements.Count != geometry.Count || geomData == null)
            {
                return new Dictionary<string, object>
                {
                    { "structuralElements",  structuralElements },
                    { "geometry", geometry },
                };
            }

            // Planes and id lists are paired by position, and Zip stops at the shorter list;
            // ToDictionary throws if two planes compare equal.
            var planeToElementIdMap = referencePlanes.Zip(idsOnRefPlane, (k, v) => new { k, v }).ToDictionary(x => x.k, x => x.v);

            if (planeToElementIdMap.Count == 0)
            {
                return new Dictionary<string, object>
                {
                    { "structuralElements",  structuralElements },
                    { "geometry", geometry },
                };
            }

            // Element-to-geometry map used to look up joined elements' geometry and returned as
            // the result, so adjusted floors replace their entries in place.
            var structToGeomMap = AdjustmentUtilities.AsDictionary(structuralElements, geometry);

            // Only floor elements are adjusted; null entries and entries without a Revit element
            // are left out here but stay in the returned map.
            var structuralPanels = structToGeomMap
                .Where(x => x.Key != null && x.Key.InternalElement != null && 
                    x.Key.InternalElement.Category.BuiltInCategory == BuiltInCategory.OST_Floors)
                .ToDictionary(x => x.Key, y => y.Value);

            if (structuralPanels.Count == 0)
            {
                return new Dictionary<string, object>
                {
                    { "structuralElements",  structuralElements },
                    { "geometry", geometry },
                };
            }

            // Wall and framing bounding boxes are gathered once and reused for every floor's
            // joined-element search, with the bottom-only inflate option.
            InflateOptions options = new InflateOptions(InflateType.BottomOnly);
            var boundingBoxMap = AdjustmentUtilities.GetElementsBoundingBoxMap(new List<BuiltInCategory>
            {
                BuiltInCategory.OST_Walls, BuiltInCategory.OST_StructuralFraming
            });

            foreach (var kvp in structuralPanels)
            {
                var element = kvp.Key;
                var analyticalSrf = kvp.Value as Surface;
                var supportingFaces = analyticalSrf
                    .SuppsDynCore()
                    .GetOuterSurfaces();
                // A floor whose analytical surface yields zero or several outer surfaces keeps its
                // geometry unchanged.
                if (supportingFaces.Count != 1)
                {
                    continue;
                }

                // Set to true by any projection below, and passed by reference to
                // RemoveCollinearEges; the floor is rewritten only when it ends up true.
                var processed = false;
                var suppFace = supportingFaces[0].RemoveCollinearEges(ref processed);
                // Sorting by id fixes the order in which supports are applied, since each
                // projection reshapes the face the next one starts from.
                var joinedElemIds = AdjustmentUtilities.FindJoinedElements(element.InternalElement, boundingBoxMap, options).OrderBy(id => id).ToList();
                foreach (var elemId in joinedElemIds)
                {
                    var joinedElem = DSElementWrapper.ToDSType(RevitShared.Document.GetElement(elemId), true);
                    if (joinedElem == null)
                    {
                        continue;
                    }
                    // Joined elements that are not among the inputs have no known geometry to
                    // measure against and are skipped.
                    var joinedGeom = structToGeomMap.ContainsKey(joinedElem) ? structToGeomMap[joinedElem] : null;
                    if (joinedGeom == null) { continue; }

                    // First plane whose id list holds the joined element; elements on no plane add
                    // nothing.
                    var foundPlane = planeToElementIdMap.FirstOrDefault(kvp => kvp.Value.Contains(elemId.Value)).Key;
                    if (foundPlane != null)
                    {
                        // The original edge count caps the passes, and each pass projects at most
                        // one edge, so the loop cannot run longer than that count.
                        var numberOfEdges = suppFace.Edges.Select(x => x.CurveGeometry).Count();
                        while (numberOfEdges-- > 0)
                        {
                            // Edges are read again on each pass because each projection returns a
                            // new surface whose edge list can differ.
                            var currentEdges = suppFace.Edges.Select(x => x.CurveGeometry).ToList();
                            // Of the edges near the joined geometry, keep valid indices whose edge
                            // is not already on the plane and take the lowest; for candidates {3,
                            // 1} with edge 1 already on the plane, edge 3 is projected.
                            int? edgeIndex = suppFace.FindClosestEdgeIndices(joinedGeom, projectionThreshold)
                                .Where(i => i < currentEdges.Count && !MathComparisonUtils.IsAlmostZero(currentEdges[i].DistanceTo(foundPlane)))
                                .OrderBy(i => i).Cast<int?>().FirstOrDefault();
                            // Stops once every nearby edge already lies on the plane.
                            if (edgeIndex == null) { break; }
                            suppFace = suppFace.ProjectEdgeOnReferencePlane(foundPlane, projectionThreshold, edgeIndex.Value);
                            processed = true;
                        }
                    }
                }

                // Floors with no joined elements or no change keep their original geometry.
                if (joinedElemIds.Count != 0 && processed)
                {
                    // The inner surfaces of the original analytical surface are cut from the
                    // reshaped outer face.
                    var excludedSurfaces = analyticalSrf.SuppsDynCore().GetInnerSurfaces(0);
                    if (excludedSurfaces.Count > 0)
                    {
                        // If the difference throws or returns null, the projected face is kept
                        // without the cut.
                        try
                        {
                            var newSupport = suppFace.Difference(excludedSurfaces);
                            if (newSupport != null) suppFace = newSupport;
                        }
                        catch (Exception) { }
                    }
                    structToGeomMap[element] = suppFace;
                }
            }

            RevitShared.Document.Application.PurgeReleasedAPIObjects();
            RevitShared.TracingEnd(shared);
            // Keys and values come from the same map, so each element stays paired with its
            // geometry.
            return new Dictionary<string, object>
            {
                { "structuralElements", structToGeomMap.Keys },
                { "geometry", structToGeomMap.Values },
            };
        }

        /// <summary>
        /// Contains all nodes in the scope
        /// </summary>
        private static List<Node> Nodes = new List<Node>();

        /// <summary>
        /// Contains all nodal elements in the scope
        /// </summary>
        private static List<NodalElement> NodalElements = new List<NodalElement>();

        /// <summary>
        /// Previous shapes of all adjusted curves
        /// </summary>
        private static Dictionary<NodalCurve, List<Point>> PreviousCurves = new Dictionary<NodalCurve, List<Point>>();

        /// <summary>
        /// Previous shapes of all adjusted surfaces
        /// </summary>
        private static Dictionary<NodalSurface, List<Point>> PreviousSurfaces = new Dictionary<NodalSurface, List<Point>>();

        #region NETWORK CLASSES
        /// <summary>
        /// Point in the network where analytical elements meet; several curves and panels can share
        /// one Node object.
        /// </summary>
        [IsVisibleInDynamoLibrary(false)]
        internal class Node
        {
            public Point Point { get; set; }
            public Point OriginalPoint { get; set; }
            public List<NodalElement> JoiningElements { get; set; } = new List<NodalElement>();

            /// <summary>
            /// A node with zero or one joining element is a free end.
            /// </summary>
            public bool IsFreeNode
            {
                get
                {
                    return JoiningElements.Count <= 1;
                }
            }
            public double Weight { get; set; }
            /// <summary>The first element meeting the node.</summary>
            public NodalElement Element => JoiningElements.FirstOrDefault();
            /// <summary>The summed weights of the elements meeting the node.</summary>
            public double ElementsWeightSum => JoiningElements.Sum(e => e.Weight);
            /// <summary>
            /// Largest SurroundingTolerance among the joining elements, recomputed after each
            /// geometry rebuild.
            /// </summary>
            public double NodeTolerance { get; set; }
            /// <summary>
            /// Once false it stays false, because the check runs again only while it is still true.
            /// </summary>
            public bool AllowedToBeMoved { get; set; } = true;
            public List<ElementId> PhysicalJoinedElements { get; set; } = new List<ElementId>();

            public Node(Point point, double weight)
            {
                Point = point;
                // A separate point built from the coordinates keeps the starting position after
                // Point is replaced.
                OriginalPoint = Point.ByCoordinates(point.X, point.Y, point.Z);
                Weight = weight;
            }

            /// <summary>
            /// Squared Euclidean distance, with no square root; nodes at (0,0,0) and (1,2,2) give
            /// 9.
            /// </summary>
            public double DistanceSquared(Node otherNode)
            {
                return System.Math.Pow(otherNode.Point.X - Point.X, 2) + System.Math.Pow(otherNode.Point.Y - Point.Y, 2) + System.Math.Pow(otherNode.Point.Z - Point.Z, 2);
            }

            /// <summary>
            /// The non-exclusive form asks whether any joining element is vertical, the exclusive
            /// form whether all are; All is true on an empty list.
            /// </summary>
            public bool HandlesVerticalElements(bool exclusive = false)
            {
                return !exclusive ? JoiningElements.Any(n => IsElementVertical(n)) : JoiningElements.All(n => IsElementVertical(n));
            }

            public bool HandlesHorizontalElements(bool exclusive = false)
            {
                return !exclusive ? JoiningElements.Any(n => IsElementHorizontal(n)) : JoiningElements.All(n => IsElementHorizontal(n));
            }

            /// <summary>
            /// Rebuilds every joining element from the current node points: curves become straight
            /// lines from start to end node, and panels become perimeter surfaces through the
            /// distinct boundary points.
            /// </summary>
            public void UpdateElements(bool outdatedOnly = false)
            {
                for (int i = 0; i < JoiningElements.Count; i++)
                {
                    // With outdatedOnly, elements already rebuilt are skipped.
                    if (outdatedOnly && JoiningElements[i].Updated) { continue; }
                    if (JoiningElements[i] is NodalCurve curve)
                    {
                        Curve newCurve = null;
                        try
                        {
                            // Building the line throws when the endpoints coincide; the element
                            // then keeps its old curve and stays not updated.
                            newCurve = Line.ByStartPointEndPoint(curve.StartNode.Point, curve.EndNode.Point);
                        }
                        catch
                        {
                            newCurve = null;
                        }

                        if (newCurve != null)
                        {
                            curve.Curve = newCurve;
                            JoiningElements[i].Updated = true;
                        }
                    }
                    else if (JoiningElements[i] is NodalSurface panel)
                    {
                        Surface newSrf = null;
                        try
                        {
                            // Distinct drops repeated boundary points, since two panel corners can
                            // end up on the same node or point.
                            newSrf = Surface.ByPerimeterPoints(panel.BoundaryNodes.Select(n => n.Point).Distinct().ToList());
                        }
                        catch
                        {
                            newSrf = null;
                        }

                        if (newSrf != null)
                        {
                            panel.Surface = newSrf;
                            JoiningElements[i].Updated = true;
                        }
                    }
                }
                UpdateNodeDataForAdjustment();
            }

            /// <summary>
            /// Tolerance and the physical element list are cleared and rebuilt from the current
            /// joining elements, but AllowedToBeMoved is not reset.
            /// </summary>
            private void UpdateNodeDataForAdjustment()
            {
                NodeTolerance = 0;
                PhysicalJoinedElements.Clear();

                foreach (var nElem in JoiningElements)
                {
                    NodeTolerance = System.Math.Max(NodeTolerance, nElem.Element.SurroundingTolerance);
                    if (AllowedToBeMoved)
                    {
                        AllowedToBeMoved = IsAllowedToBeMoved(nElem);
                    }

                    PhysicalJoinedElements.AddRange(nElem.Element.NearbyPhysicalElements);
                }
            }

            /// <summary>
            /// Returns false only when the analytical element is associated with an existing
            /// physical element in the structural columns category; no manager, no association or a
            /// missing element all return true.
            /// </summary>
            private static bool IsAllowedToBeMoved(NodalElement nodalElem)
            {
                var manager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);
                if (manager != null && manager.HasAssociation(nodalElem.Element.InternalElement.Id))
                {
                    var element = RevitShared.Document.GetElement(manager.GetAssociatedElementId(nodalElem.Element.InternalElement.Id));
                    if (element == null)
                    {
                        return true;
                    }

                    if (element.Category.BuiltInCategory == BuiltInCategory.OST_StructuralColumns)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Base wrapper around an analytical element; each public operation forwards to a virtual
        /// hook that does nothing here and is overridden by the curve and panel types.
        /// </summary>
        [IsVisibleInDynamoLibrary(false)]
        internal class NodalElement
        {
            public AAElement Element { get; set; }
            /// <summary>
            /// A curve gives a new two-item list, a panel its live BoundaryNodes list, and any
            /// other type null.
            /// </summary>
            public List<Node> Nodes
            {
                get
                {
                    if (this is NodalCurve curve)
                    {
                        return new List<Node> { curve.StartNode, curve.EndNode };
                    }
                    if (this is NodalSurface panel)
                    {
                        return panel.BoundaryNodes;
                    }

                    return null;
                }
            }

            public double Weight { get; set; }

            public bool IsPlanar { get; set; }

            /// <summary>
            /// Node.UpdateElements sets this after a successful rebuild, and uses it to skip
            /// elements when called with outdatedOnly.
            /// </summary>
            public bool Updated { get; set; }

            public NodalElement(AAElement element, double weight)
            {
                this.Element = element;
                this.Weight = weight;
            }

            public void UpdateNode(Node oldNode, Node newNode)
            {
                OnUpdateNode(oldNode, newNode);
            }

            protected virtual void OnUpdateNode(Node oldNode, Node newNode)
            {
                return;
            }

            /// <summary>
            /// The weight is stored first, then the subclass pushes it onto its nodes.
            /// </summary>
            public void UpdateWeight(double weight)
            {
                this.Weight = weight;
                OnUpdateWeight(weight);
            }

            protected virtual void OnUpdateWeight(double weight)
            {
                return;
            }

            public void MoveNode(Node node, Point newPosition)
            {
                OnMoveNode(node, newPosition);
            }

            protected virtual void OnMoveNode(Node node, Point newPosition)
            {
                return;
            }

            public void UpdateElement()
            {
                OnUpdateElement();
            }

            protected virtual void OnUpdateElement()
            {
                return;
            }
        }

        [IsVisibleInDynamoLibrary(false)]
        internal class NodalCurve : NodalElement
        {
            public Curve Curve { get; set; }

            public Node StartNode { get; set; }
            public Node EndNode { get; set; }

            public NodalCurve(AAMember element, double weight = 0) : base(element, weight)
            {
                Element = element;
                Weight = weight;
                Curve = element.Curve;

                // Each endpoint gets a node from AddNode with this curve and its weight.
                StartNode = AddNode(Curve.StartPoint, this, weight);
                EndNode = AddNode(Curve.EndPoint, this, weight);

                IsPlanar = false;
            }

            /// <summary>
            /// Swaps an endpoint reference only if it is pinned neither way: a swap that would make
            /// both ends the same node, or one on a column-bound node, is ignored.
            /// </summary>
            protected override void OnUpdateNode(Node oldNode, Node newNode)
            {
                if (StartNode == oldNode && newNode != EndNode && StartNode.AllowedToBeMoved) { StartNode = newNode; }
                if (EndNode == oldNode && newNode != StartNode && EndNode.AllowedToBeMoved) { EndNode = newNode; }
            }

            /// <summary>
            /// Writes the curve's weight onto both end nodes, replacing whatever weight another
            /// element gave them.
            /// </summary>
            protected override void OnUpdateWeight(double weight)
            {
                StartNode.Weight = weight;
                EndNode.Weight = weight;
            }

            /// <summary>
            /// Only the point moves; the curve itself is rebuilt later by UpdateElement.
            /// </summary>
            protected override void OnMoveNode(Node node, Point newPosition)
            {
                if (StartNode == node) { StartNode.Point = newPosition; }
                if (EndNode == node) { EndNode.Point = newPosition; }
            }

            /// <summary>
            /// Rebuilding through both end nodes also refreshes every other element sharing them.
            /// </summary>
            protected override void OnUpdateElement()
            {
                StartNode.UpdateElements();
                EndNode.UpdateElements();
            }
        }

        [IsVisibleInDynamoLibrary(false)]
        internal class NodalSurface : NodalElement
        {
            public Surface Surface { get; set; }
            public List<Node> BoundaryNodes { get; set; } = new List<Node>();

            public NodalSurface(AAPanel element, double weight = 0) : base(element, weight)
            {
                Element = element;
                Surface = element.Surface;
                Weight = weight;
                // One node per surface vertex, in vertex order, so the boundary order follows the
                // surface's vertices.
                foreach (var vertexPoint in Surface.Vertices.Select(v => v.PointGeometry))
                {
                    var node = AddNode(vertexPoint, this, weight);
                    BoundaryNodes.Add(node);
                }

                IsPlanar = true;
            }

            /// <summary>
            /// Builds the boundary with the substitution applied and removes duplicates; it is kept
            /// only if more than three nodes remain. For square A,B,C,D with B replaced by C, the
            /// result A,C,D has three nodes and is rejected, and a three-node panel keeps its nodes
            /// even for a plain swap.
            /// </summary>
            protected override void OnUpdateNode(Node oldNode, Node newNode)
            {
                var removeSource = new List<Node>();
                for (int i = 0; i < BoundaryNodes.Count; i++)
                {
                    if (BoundaryNodes[i] == oldNode)
                    {
                        removeSource.Add(newNode);
                    }
                    else
                    {
                        removeSource.Add(BoundaryNodes[i]);
                    }
                }

                removeSource = removeSource.Distinct().ToList();
                if (removeSource.Count > 3)
                {
                    BoundaryNodes = removeSource;
                }
            }

            protected override void OnUpdateWeight(double weight)
            {
                foreach (var node in BoundaryNodes) { node.Weight = weight; }
            }

            /// <summary>
            /// Boundary entries are Node objects shared with other elements, so moving one here
            /// moves it for every element using that node.
            /// </summary>
            protected override void OnMoveNode(Node node, Point newPosition)
            {
                for (int i = 0; i < BoundaryNodes.Count; i++)
                {
                    if (BoundaryNodes[i] == node)
                    {
                        BoundaryNodes[i].Point = newPosition;
                    }
                }
            }

            /// <summary>
            /// Each boundary node rebuilds all its joined elements, so a panel's neighbors refresh
            /// too.
            /// </summary>
            protected override void OnUpdateElement()
            {
                foreach (var node in BoundaryNodes)
                {
                    node.UpdateElements();
                }
            }
        }
        #endregion
    }
}
