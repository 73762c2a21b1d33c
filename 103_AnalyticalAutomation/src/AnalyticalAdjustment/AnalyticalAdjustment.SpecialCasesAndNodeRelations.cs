using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.DesignScript.Geometry;
using DynamoServices;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    public static partial class AnalyticalAdjustment
    {
        #region Adjustment Logic Custom Methods
        /// <summary>
        /// Snaps the end nodes of same-level horizontal curves onto each other's crossings, then
        /// moves boundary nodes of vertical surfaces onto the planes of neighbouring surfaces.
        /// Nodes are disjoined first and joined again at the end.
        /// </summary>
        private static void ResolveSpecialCases(double tolerance)
        {
            // If there are any intersections between non-collinear nodes - reduce the problem to classic one (line & line intersections)
            DisjoinNodes();

            #region Horizontal curves
            // All characteristic cases (except H-pattern) of horizontal elements adjustment to stories levels:
            //
            //            2                    2                    2        ||       3         3          3                 ||            
            // H-pattern:                  _|_ T-pattern:        ---+--- L-pattern: ---+    X-pattern: ---/---\---    
            //            1                   1                     1        ||       2 1       2  1       1 ¦ 2
            //            
            //                                                                ||         /        |           X
            // seminal case        edge case["Y"]       edge case["Cross"]    || + - / - | - \
            //

            // Get all horizontal curves (start and end nodes have identically Z-coordinates)
            var horizontalCurves = NodalElements.Where(n => IsElementHorizontal(n) && n is NodalCurve).Cast<NodalCurve>().ToList();

            if (horizontalCurves.Count > 0)
            {
                // Get distinct weights of all horizontal curves & ordered list of stories levels
                var weights = horizontalCurves.Select(f => f.Weight).Distinct().ToList();
                // Levels are the exact start-point Z values. A curve counts on a level only when
                // its start Z equals it exactly, and only curves of equal weight on one level are
                // paired.
                var levels = horizontalCurves.Select(f => f.StartNode.Point.Z).Distinct().ToList();

                foreach (var weight in weights)
                {
                    foreach (var level in levels)
                    {
                        // Curves with the same weights & level
                        var curves = horizontalCurves.Where(f => f.Weight == weight
                        && f.StartNode.Point.Z == level
                        ).ToList();

                        foreach (var curve_1 in curves)
                        {
                            foreach (var curve_2 in curves)
                            {
                                // Every ordered pair is visited, so each curve is tried both as
                                // the one being extended and as the one being hit.
                                if (curve_1 != curve_2)
                                {
                                    // The tolerance is scaled by curve_2's own factor. For
                                    // example, tolerance 0.05 with factor 2 lets ends that fall up
                                    // to 0.1 short still reach curve_1.
                                    var tol = tolerance * curve_2.Element.SurroundingTolerance;
                                    /*
                                     * Edges & vertexes: if the curve_2 isn't triggered by condition below, then create a new point - intersection between curve_1 and curve_2, then reassign curve_2 startNode or endNode to the new point
                                     *
                                     *             ++++======                 ++++======
                                     *             #-Y-#                      #-+-#
                                     *             #####         to           #####
                                     *             #                          #
                                     *             # 
                                     *             # 
                                     */
                                    var intersection = curve_2.Curve.ExtendStart(tol).ExtendEnd(tol).Intersect(curve_1.Curve);
                                    if (intersection.Length > 0)
                                    {
                                        // Only the first intersection is used. For collinear
                                        // overlapping curves the result is a curve, not a point,
                                        // so the cast gives null and the pair is left alone.
                                        var point = intersection.First() as Autodesk.DesignScript.Geometry.Point;
                                        if (point != null)
                                        {
                                            bool newPointExists = false;

                                            // Parallel or collinear curve_1 & curve_2 (non-overlapped): make assignment only to one of them
                                            if (point.DistanceTo(curve_2.StartNode.Point) <= tol)
                                            {
                                                if (PhysicalElementConnectedToPhysicalElement(curve_1, curve_2)) // Check if NodalBeam has physical or analytical elements connected at the same level (i.e. at the same point)
                                                {
                                                    curve_2.StartNode.Point = point;
                                                    newPointExists = true;
                                                }
                                            }
                                            else if (point.DistanceTo(curve_2.EndNode.Point) <= tol)
                                            {
                                                if (PhysicalElementConnectedToPhysicalElement(curve_1, curve_2))
                                                {
                                                    curve_2.EndNode.Point = point;
                                                    newPointExists = true;
                                                }
                                            }
                                            // The line is not rebuilt when both nodes ended up on
                                            // the same spot, which would give a zero-length curve.
                                            if (newPointExists && !curve_2.StartNode.Point.IsAlmostEqualTo(curve_2.EndNode.Point))
                                            {
                                                curve_2.Curve = Line.ByStartPointEndPoint(curve_2.StartNode.Point, curve_2.EndNode.Point);

                                                // However, if intersection pint does coincide with one of the curve_1 remain nodes - assign it to this very node
                                                if (point.DistanceTo(curve_1.StartNode.Point) <= tol)
                                                {
                                                    curve_1.StartNode.Point = point;
                                                }
                                                else if (point.DistanceTo(curve_1.EndNode.Point) <= tol)
                                                {
                                                    curve_1.EndNode.Point = point;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region Vertical surfaces
            // Move boundary nodes of vertical surfaces onto the mid-plane of other vertical surfaces of the same weight,
            // if the surface edge reaches that plane within the tolerance
            var verticalSurfaces = NodalElements.Where(n => IsElementVertical(n) && n is NodalSurface).Cast<NodalSurface>().ToList();

            if (verticalSurfaces.Count > 0)
            {
                var weights = verticalSurfaces.Select(f => f.Weight).Distinct().ToList();

                foreach (var weight in weights)
                {
                    var surfaces = verticalSurfaces.Where(f => f.Weight == weight).ToList();

                    foreach (var surface_1 in surfaces)
                    {
                        // The reference plane passes through the surface's parametric centre (0.5,
                        // 0.5) with the normal there. For a flat wall this is the wall's own
                        // plane.
                        var plane = Plane.ByOriginNormal(surface_1.Surface.PointAtParameter(0.5, 0.5), surface_1.Surface.NormalAtParameter(0.5, 0.5));

                        foreach (var surface_2 in surfaces)
                        {
                            if (surface_1 == surface_2)
                            {
                                continue;
                            }

                            var tol = tolerance * surface_2.Element.SurroundingTolerance;
                            bool surfaceChanged = false;
                            var perimeterCurves = surface_2.Surface.PerimeterCurves();

                            foreach (var perimeterCurve in perimeterCurves)
                            {
                                // Only straight perimeter edges can be extended and snapped; arcs
                                // and other curves are skipped.
                                var edge = perimeterCurve as Line;
                                if (edge == null)
                                {
                                    continue;
                                }

                                var extendedEdge = edge.ExtendStart(tol).ExtendEnd(tol) as Line;
                                if (extendedEdge == null)
                                {
                                    continue;
                                }

                                var intersection = extendedEdge.Intersect(plane);
                                if (!intersection.Any())
                                {
                                    continue;
                                }

                                // An edge lying in the plane intersects it as a line, not a point,
                                // so it is skipped here.
                                var point = intersection.First() as Point;
                                if (point == null)
                                {
                                    continue;
                                }

                                // Skip the edge if its extension crosses another, non-adjacent edge of the same surface
                                bool crossesOtherEdge = false;
                                foreach (var otherCurve in perimeterCurves)
                                {
                                    // An edge sharing any end point with this edge is treated as
                                    // adjacent, and the edge itself is excluded the same way. Only
                                    // edges that share no corner can block the extension.
                                    if (!otherCurve.StartPoint.IsAlmostEqualTo(edge.StartPoint)
                                        && !otherCurve.EndPoint.IsAlmostEqualTo(edge.StartPoint)
                                        && !otherCurve.StartPoint.IsAlmostEqualTo(edge.EndPoint)
                                        && !otherCurve.EndPoint.IsAlmostEqualTo(edge.EndPoint))
                                    {
                                        intersection = extendedEdge.Intersect(otherCurve);
                                        if (intersection.Any())
                                        {
                                            crossesOtherEdge = true;
                                            break;
                                        }
                                    }
                                }
                                if (crossesOtherEdge)
                                {
                                    continue;
                                }

                                // Move the edge end that is closer to the intersection point
                                foreach (var node in surface_2.BoundaryNodes)
                                {
                                    var distanceToStart = point.DistanceTo(edge.StartPoint);
                                    var distanceToEnd = point.DistanceTo(edge.EndPoint);
                                    var isStart = node.Point.IsAlmostEqualTo(edge.StartPoint);
                                    var isEnd = node.Point.IsAlmostEqualTo(edge.EndPoint);

                                    // A node moves only if it is an end of this edge, is the end
                                    // nearer the intersection (a near-tie within 0.0001 allows
                                    // either end), and is within tol. For example, edge
                                    // (0,0)-(4,0) with intersection at (4.03,0) gives 4.03 to the
                                    // start and 0.03 to the end. The start node is rejected and
                                    // the end node moves if tol is at least 0.03.
                                    if ((isStart || isEnd)
                                        && (!(distanceToStart < distanceToEnd - 0.0001) || isStart)
                                        && (!(distanceToEnd < distanceToStart - 0.0001) || isEnd)
                                        && point.DistanceTo(node.Point) <= tol)
                                    {
                                        node.Point = point;
                                        surfaceChanged = true;
                                        // At most one boundary node is moved per edge.
                                        break;
                                    }
                                }
                            }

                            if (surfaceChanged)
                            {
                                try
                                {
                                    var perimeterPoints = new List<Point>();
                                    // Adjacent edges share corners, so the moved node positions
                                    // may repeat. Near-equal points are kept once so the perimeter
                                    // has no duplicate vertices.
                                    foreach (var boundaryPoint in surface_2.BoundaryNodes.Select(n => n.Point))
                                    {
                                        if (!perimeterPoints.Any(p => p.IsAlmostEqualTo(boundaryPoint)))
                                        {
                                            perimeterPoints.Add(boundaryPoint);
                                        }
                                    }
                                    surface_2.Surface = Surface.ByPerimeterPoints(perimeterPoints);
                                }
                                catch
                                {
                                    // The surface can't be rebuilt from these points - keep the previous one
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            // Pairs with the DisjoinNodes call at the start so nodes split for this pass are
            // merged again before geometry is rebuilt.
            JoinNodes();
            UpdateGeometries();
        }

        /// <summary>
        /// Snaps nodes to grid points, then to grid-line crossings of each element's edges, then to
        /// the nearest grid line. Each snap is done in plan, and a node keeps its own Z.
        /// </summary>
        private static void ResolveGridsAdjustment(List<Point> gridPoints, List<Curve> gridCurves, double tolerance)
        {
            // Adjust nodes on intersection points with grids lines
            if (gridPoints.Count > 0)
            {
                // 1. Nodes onto grids points                
                foreach (var element in NodalElements)
                {
                    foreach (var node in element.Nodes)
                    {
                        // gridPoints is non-empty here, so FirstOrDefault always returns a point.
                        // Nearness is measured in plan only.
                        var pickedPoint = gridPoints.OrderBy(p => Math.Pow(p.X - node.Point.X, 2) + Math.Pow(p.Y - node.Point.Y, 2)).FirstOrDefault(); // Project node on the grids levels
                        // The node keeps its Z, so it only slides horizontally. For example, node
                        // (1.02, 2.0, 3.5) and grid point (1.0, 2.0, 0) give (1.0, 2.0, 3.5) at
                        // distance 0.02.
                        pickedPoint = Point.ByCoordinates(pickedPoint.X, pickedPoint.Y, node.Point.Z);
                        if (pickedPoint.DistanceTo(node.Point) <= tolerance)
                        {
                            element.MoveNode(node, pickedPoint);
                        }
                    }
                }

                // Step 3 reads each element's curve or surface, so the geometry must reflect the
                // nodes moved above.
                UpdateGeometries();
            }
            // 2. Get NodalCurves sorted by Weight (descending) - take into account only NodalCurves and NodalSurfaces
            NodalElements = NodalElements.OrderByDescending(n => n.Weight).ToList();

            // 3. a) Nodes onto grids lines (vertical elements) || b) Nodes onto grids levels (horizontal elements)
            foreach (var element in NodalElements)
            {
                var elementCurves = new List<Curve>();
                var nodalCurve = element as NodalCurve;
                if (nodalCurve != null)
                {
                    elementCurves.Add(nodalCurve.Curve);
                }
                else
                {
                    // Nodal surface - get all curves
                    var nodalSurface = element as NodalSurface;
                    if (nodalSurface != null)
                    {
                        // A surface contributes all its perimeter edges, so every edge can produce
                        // grid crossings for its nodes.
                        elementCurves = nodalSurface.Surface.PerimeterCurves().ToList();
                    }
                }

                var intersections = new List<Point>();
                foreach (var elementCurve in elementCurves)
                {
                    // Zero-length curve might be in there due to transmisstion from Analytical Model: gather nearby points and intersections with grids and process them all in single "If" statement
                    // Leads to gather the highest priority intersection points first, eventually - process it as whole model
                    if (Math.Abs(elementCurve.StartPoint.X - elementCurve.EndPoint.X) < 0.001 && Math.Abs(elementCurve.StartPoint.Y - elementCurve.EndPoint.Y) < 0.001) // Vertical curves: Align to nodes coordinates
                    {
                        // We don't need to apply this routine for all vertical curves. We're able to correct it only for vertical surfaces
                        if (!element.IsPlanar)
                        {
                            // Vertical edges are reduced to a plan point at Z = 0 and matched to
                            // grid lines by closest point.
                            var newPt = Point.ByCoordinates(elementCurve.StartPoint.X, elementCurve.StartPoint.Y, 0);
                            foreach (var gridCurve in gridCurves)
                            {
                                var projection = gridCurve.ClosestPointTo(newPt);
                                if (projection.DistanceTo(newPt) <= tolerance)
                                {
                                    intersections.Add(projection);
                                }
                            }
                        }
                    }
                    else if (Math.Abs(elementCurve.StartPoint.Z - elementCurve.EndPoint.Z) < 0.001) // Horizontal curves: Align to grids edges and (|| nodes coordinates)
                    {
                        // The edge is extended by the tolerance at both ends so ends stopping just
                        // short of a grid line still cross it. It is flattened onto the XY plane
                        // to meet the grid curves in plan.
                        var intersectionCurve = elementCurve.ExtendStart(tolerance).ExtendEnd(tolerance).Project(Plane.XY(), Vector.ZAxis()).First();
                        foreach (var gridCurve in gridCurves)
                        {
                            var intersection = gridCurve.Intersect(intersectionCurve);
                            if (intersection.Length > 0)
                            {
                                foreach (var geo in intersection)
                                {
                                    var point = geo as Autodesk.DesignScript.Geometry.Point; // The Geometry class in Revit also has a method called Intersect that looks exactly like it's Dynamo equivalent. Forcing explicit typecast to Point type when calling Intersect method on Dynamo's Geometry class
                                    if (point != null)
                                    {
                                        intersections.Add(point);
                                    }
                                }
                            }
                        }
                    }
                }
                
                // 4. Apply the changes to nodal element
                if (intersections.Count > 0)
                {
                    foreach (var node in element.Nodes)
                    {
                        // intersections is non-empty here, so First never throws. Only the plan
                        // distance picks the point, and the node's Z is restored on the next line.
                        var pickedPoint = intersections.OrderBy(p => Math.Pow(p.X - node.Point.X, 2) + Math.Pow(p.Y - node.Point.Y, 2)).First(); // Project node on the grids levels
                        pickedPoint = Point.ByCoordinates(pickedPoint.X, pickedPoint.Y, node.Point.Z);
                        if (pickedPoint.DistanceTo(node.Point) <= tolerance)
                        {
                            element.MoveNode(node, pickedPoint);
                        }
                    }
                }

                // 5. Resolve edge case - align nodes that aren't in intersections list
                foreach (var node in element.Nodes)
                {
                    intersections.Clear(); // Foreach method advances only after the PREVIOUS iteration is done. Consequently, clearing intersections variable each iteration is a must
                    // The two-coordinate point has Z = 0, so the closest-point search against grid
                    // lines is done in plan.
                    var nodePoint = Point.ByCoordinates(node.Point.X, node.Point.Y);
                    foreach (var gridCurve in gridCurves)
                    {
                        var projection = gridCurve.ClosestPointTo(nodePoint);
                        if (projection.DistanceTo(nodePoint) <= tolerance)
                        {
                            intersections.Add(projection);
                        }
                    }
                    if (intersections.Count != 0)
                    {
                        var pickedPoint = intersections.OrderBy(p => Math.Pow(p.X - node.Point.X, 2) + Math.Pow(p.Y - node.Point.Y, 2)).First();
                        pickedPoint = Point.ByCoordinates(pickedPoint.X, pickedPoint.Y, node.Point.Z);
                        if (pickedPoint.DistanceTo(node.Point) <= tolerance)
                        {
                            element.MoveNode(node, pickedPoint);
                        }
                    }
                }
            }
            UpdateGeometries();
        }

        private static void ResolveNodeToNodeRelations(double tolerance, bool preserveElementsVerticality, bool preserveElementsHorizontality)
        {
            // Secondary nodes are moved onto the closest primary node of the same or higher weight.
            // Weights are gathered before simplification
            var weights = Nodes.Select(n => n?.ElementsWeightSum).Distinct().OrderBy(w => w);

            // The index advances only while node_1 stays valid. When node_1 is merged away, the
            // same slot is read again on the next pass.
            int index = 0;
            while (index < Nodes.Count)
            {
                var node_1 = Nodes[index];
                if (node_1 == null)
                {
                    index++;
                    continue;
                }

                foreach (var weight in weights.Where(w => w >= node_1.ElementsWeightSum).ToList())
                {
                    // Candidates are ordered nearest first. Together with the break below, only
                    // the single closest node of each weight is tried.
                    foreach (var node_2 in Nodes.Where(n => n != null && n.ElementsWeightSum == weight).OrderBy(n => n.DistanceSquared(node_1)).ToList())
                    {
                        if (node_1 == null || node_2 == null || node_2 == node_1)
                        {
                            continue;
                        }

                        // The tolerance is squared to compare with squared distances. For example,
                        // tolerance 0.05 times NodeTolerance 2 gives 0.1, so tol is 0.01.
                        var tol = Math.Pow(tolerance * node_2.NodeTolerance, 2);
                        if (node_2.DistanceSquared(node_1) <= tol &&
                            PhysicalElementsAreConnected(node_2, node_1)) // Make opposite change only with physical elements type
                        {
                            if (preserveElementsHorizontality && node_1.HandlesHorizontalElements(false)) // Horizontal kink
                            {
                                var chain = GetHorizontalChain(node_1, node_1.Point.Z, new List<NodalElement>());
                                foreach (var node_3 in chain)
                                {
                                    // Chain nodes within tol of node_2 land on it. The others take
                                    // only node_2's Z, so the horizontal chain stays level instead
                                    // of kinking.
                                    node_3.Point = node_3.DistanceSquared(node_2) <= tol
                                        ? Point.ByCoordinates(node_2.Point.X, node_2.Point.Y, node_2.Point.Z)
                                        : Point.ByCoordinates(node_3.Point.X, node_3.Point.Y, node_2.Point.Z);
                                }

                                if (chain.Contains(node_1))
                                {
                                    node_2.Point = node_1.Point;
                                }
                                JoinNodes();
                            }
                            else if (preserveElementsVerticality && node_1.HandlesVerticalElements(false)) // Vertical kink
                            {
                                var chain = GetVerticalChain(node_1, node_1.Point.X, node_1.Point.Y, new List<NodalElement>());
                                foreach (var node_3 in chain)
                                {
                                    // Chain nodes within tol of node_2 land on it. The others take
                                    // node_2's X and Y but keep their own Z, so the vertical chain
                                    // stays plumb.
                                    node_3.Point = node_3.DistanceSquared(node_2) <= tol
                                        ? Point.ByCoordinates(node_2.Point.X, node_2.Point.Y, node_2.Point.Z)
                                        : Point.ByCoordinates(node_2.Point.X, node_2.Point.Y, node_3.Point.Z);
                                }

                                if (chain.Contains(node_1))
                                {
                                    node_2.Point = node_1.Point;
                                }
                                JoinNodes();
                            }
                            else
                            {
                                // Without a preserve flag the two nodes are merged directly.
                                JoinNodes(ref node_1, node_2);
                            }
                        }
                        break; // Only the closest node is taken into account
                    }
                    // Need to exit from loop as all nodes were joined/modified
                    if (!IsNodeValid(node_1))
                    {
                        break;
                    }

                    // Otherwise move further                
                }

                if (IsNodeValid(node_1))
                {
                    index++;
                }
            }
            // Remove all invalid nodes (marked to be removed)
            Nodes.RemoveAll(n => n == null);

            UpdateGeometries();
        }

        private static void ResolveNodeToCurveRelations(double tolerance, bool preserveElementsVerticality, bool preserveElementsHorizontality)
        {
            // Workaround: at the first pass we need to resolve nodes to curves
            // relations, i.e. to move columns free nodes onto appropriate
            // higher elements being located below from the very columns. Then, we will
            // be able to merge all original node's relations into new one - node belonging
            // to higher element when resolving node to node relations.
            //
            //          ____*______4       
            //        3 |b  |       |           3  4
            //   10     |   |       |           :  :
            //  [ ] --- [ ] [ ]     |           [ ]--[ ]
            //
            // Topmost column: b - is free zero-length child curve that is to be moved onto parent along with all connections on node_b.
            // After the iterations for the column are complete, relations for forth child curve are to be reassigned to the same node
            // This is essentially required to produce a uniform results, as these relations from the column are to be overridden by
            // new point, belonging to higher curve
            var wasChanged = false;

            var curves = NodalElements.Where(n => n is NodalCurve).Select(n => n as NodalCurve);

            foreach (var node in Nodes)
            {
                var connectedFlag = false;
                // Curves already using this node are skipped, and lighter curves are tried first.
                // The node attaches to the first curve that qualifies.
                foreach (var curve in curves.Where(c => !c.Nodes.Contains(node)).OrderBy(c => c.Weight))
                {
                    var tol = tolerance * curve.Element.SurroundingTolerance;
                    var distance = node.Point.DistanceTo(curve.Curve);
                    // A node already on the curve (distance 0) is not moved, and neither is a node
                    // that is not allowed to move. Otherwise it goes to the curve's closest point.
                    if (distance <= tol && distance > 0 && node.AllowedToBeMoved && PhysicalElementConnectedToNode(curve, node))
                    {
                        node.Point = curve.Curve.ClosestPointTo(node.Point);
                        connectedFlag = true;
                        break;
                    }
                }

                if (connectedFlag)
                {
                    wasChanged = true;
                    node.UpdateElements(false);
                }
            }
            // The node-to-node pass below runs only when at least one node was attached to a
            // curve.
            if (!wasChanged)
            {
                return;
            }

            Nodes.RemoveAll(n => n == null);
            UpdateGeometries();

            // Normal operation
            ResolveNodeToNodeRelations(tolerance, preserveElementsVerticality, preserveElementsHorizontality);
        }
        #endregion
    }
}
