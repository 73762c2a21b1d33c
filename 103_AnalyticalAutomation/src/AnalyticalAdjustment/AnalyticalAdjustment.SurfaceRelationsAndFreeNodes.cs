/*
 * Adjusts a shared set of analytical nodes and nodal elements held in the class's Nodes,
 * NodalElements and PreviousSurfaces collections. ResolveNodeToSurfaceRelations snaps nodes onto
 * nearby surfaces, drops coincident duplicates, rebuilds geometry and then calls
 * ResolveNodeToNodeRelations, so surface snapping feeds into node-to-node resolution.
 * ResolveFreeNodes moves free nodes by the shift their element's fixed nodes underwent, read from
 * curve end points or from the boundary points stored in PreviousSurfaces, so those points must be
 * recorded before nodes move. The vertical and horizontal tests steer those shifts, and three
 * helpers test physical connections through Revit's analytical-to-physical association manager.
 */
using AnalyticalAutomation.AnalyticalElements;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.DB.Structure.StructuralSections.SectionPropertiesManagers;
using RevitAnalyticalModelUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.DesignScript.Runtime;
using Point = Autodesk.DesignScript.Geometry.Point;
using Line = Autodesk.DesignScript.Geometry.Line;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Surface = Autodesk.DesignScript.Geometry.Surface;
using AnalyticalElement = AnalyticalAutomation.AnalyticalElements.AnalyticalElement;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    public static partial class AnalyticalAdjustment
    {
        /// <summary>
        /// True when any analytical element joining main maps to a physical element listed in
        /// secondary's PhysicalJoinedElements; false when the document has no association manager.
        /// </summary>
        private static bool PhysicalElementsAreConnected(Node main, Node secondary)
        {
            AnalyticalToPhysicalAssociationManager association = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);

            if (association == null)
                return false;

            foreach (NodalElement element in main.JoiningElements)
            {
                ElementId mep = association.GetAssociatedElementId(element.Element.InternalElement.Id);
                // Elements with no physical counterpart yield InvalidElementId and are skipped
                // rather than matched.
                if (mep != ElementId.InvalidElementId && secondary.PhysicalJoinedElements.Contains(mep))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same test as above for a single element against one node: its physical counterpart must
        /// be among the node's physically joined elements.
        /// </summary>
        private static bool PhysicalElementConnectedToNode(NodalElement element, Node node)
        {
            AnalyticalToPhysicalAssociationManager association = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);

            if (association == null)
                return false;

            ElementId phys = association.GetAssociatedElementId(element.Element.InternalElement.Id);

            return phys != ElementId.InvalidElementId && node.PhysicalJoinedElements.Contains(phys);
        }

        /// <summary>
        /// Both elements must map to physical elements; the check then succeeds if either side's
        /// NearbyPhysicalElements holds the other's physical id, so swapping the arguments gives
        /// the same result.
        /// </summary>
        private static bool PhysicalElementConnectedToPhysicalElement(NodalElement main, NodalElement secondary)
        {
            AnalyticalToPhysicalAssociationManager association = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);

            if (association == null)
                return false;

            ElementId phys1 = association.GetAssociatedElementId(main.Element.InternalElement.Id);
            ElementId phys2 = association.GetAssociatedElementId(secondary.Element.InternalElement.Id);

            if (phys1 != ElementId.InvalidElementId && phys2 != ElementId.InvalidElementId)
            {
                if (main.Element.NearbyPhysicalElements.Contains(phys2) || secondary.Element.NearbyPhysicalElements.Contains(phys1))
                    return true;
            }

            return false;
        }

        

        /// <summary>
        /// Each node joins at most one new surface per call, and only nodes allowed to move are
        /// touched.
        /// </summary>
        private static void ResolveNodeToSurfaceRelations(double tolerance, bool preserveElementsVerticality, bool preserveElementsHorizontality)
        {
            bool added = false;

            // Lazy query, re-evaluated for every node; it only filters NodalElements and is not
            // changed inside the loop.
            IEnumerable<NodalSurface> surfaces = NodalElements.Where(n => n is NodalSurface).Select(n => (NodalSurface)n);
            foreach (Node node in Nodes)
            {
                bool nodeMoved = false;

                // This skips surfaces the node already joins. The lowest
                // SurroundingTolerance is tried first, and the break below lets a node snap to at
                // most one surface per pass.
                foreach (NodalSurface surface in surfaces.Where(s => !node.JoiningElements.Contains(s)).OrderBy(s => s.Element.SurroundingTolerance))
                {
                    // The global tolerance is scaled per surface, e.g. tolerance 0.1 with
                    // SurroundingTolerance 2 allows a snap within 0.2.
                    double surfaceTolerance = tolerance * surface.Element.SurroundingTolerance;
                    double distance = node.Point.DistanceTo(surface.Surface);

                    // A distance of exactly zero means the node already lies on the surface, so it
                    // is not moved or counted as a change.
                    if (distance <= surfaceTolerance && distance > 0 && node.AllowedToBeMoved)
                    {
                        // The node is projected straight onto the surface at its nearest point.
                        node.Point = surface.Surface.ClosestPointTo(node.Point);
                        nodeMoved = true;
                        break;
                    }
                }

                if (nodeMoved)
                {
                    added = true;
                    node.UpdateElements();
                }
            }

            // When no node moved, duplicate removal, geometry rebuilding and node-to-node
            // resolution are all skipped.
            if (!added)
                return;

            // Remove duplicates
            List<Node> keptNodes = new List<Node>();
            foreach (Node n in Nodes)
            {
                // A node is dropped when an earlier kept node has the same Weight, an almost equal
                // point and a different Element; the first in Nodes order survives, and coincident
                // nodes sharing one Element are all kept.
                if (!keptNodes.Any(n2 => n2.Weight == n.Weight && n2.Point.IsAlmostEqualTo(n.Point) && n2.Element != n.Element))
                    keptNodes.Add(n);
            }
            // Kept nodes are matched by Contains, so removal keeps the exact instances collected
            // above.
            Nodes.RemoveAll(n => !keptNodes.Contains(n));

            // Geometry is rebuilt before node-to-node resolution so that step sees the snapped
            // positions.
            UpdateGeometries();
            ResolveNodeToNodeRelations(tolerance, preserveElementsVerticality, preserveElementsHorizontality);
        }

        /// <summary>
        /// Moves free nodes of one element by the shift its fixed nodes underwent, so the element
        /// follows rigidly.
        /// </summary>
        private static void ResolveFreeNodes(NodalElement nodalElement)
        {
            if (nodalElement is NodalCurve)
            {
                NodalCurve element = (NodalCurve)nodalElement;

                // The start node takes the offset between the end node and the curve's end point.
                // Example: end node (5,0,3), curve end (5,0,2) gives (0,0,1). Because of the
                // else-if, only the start is moved when both ends are free.
                if (element.StartNode.IsFreeNode)
                {
                    (double, double, double) translation = (element.EndNode.Point.X - element.Curve.EndPoint.X, element.EndNode.Point.Y - element.Curve.EndPoint.Y, element.EndNode.Point.Z - element.Curve.EndPoint.Z);
                    // For a vertical element the Z part is dropped, so the free end slides
                    // horizontally and keeps its height.
                    if (IsElementVertical(nodalElement))
                        translation.Item3 = 0;

                    element.StartNode.Point = Point.ByCoordinates(element.StartNode.Point.X + translation.Item1, element.StartNode.Point.Y + translation.Item2, element.StartNode.Point.Z + translation.Item3);
                }
                else if (element.EndNode.IsFreeNode)
                {
                    (double, double, double) translation = (element.StartNode.Point.X - element.Curve.StartPoint.X, element.StartNode.Point.Y - element.Curve.StartPoint.Y, element.StartNode.Point.Z - element.Curve.StartPoint.Z);
                    if (IsElementVertical(nodalElement))
                        translation.Item3 = 0;

                    element.EndNode.Point = Point.ByCoordinates(element.EndNode.Point.X + translation.Item1, element.EndNode.Point.Y + translation.Item2, element.EndNode.Point.Z + translation.Item3);
                }
            }
            else if (nodalElement is NodalSurface)
            {
                NodalSurface element = (NodalSurface)nodalElement;

                // Surfaces with no recorded earlier boundary, or whose boundary node count
                // changed, are left as they are.
                if (!PreviousSurfaces.ContainsKey(element))
                    return;

                List<Point> previousSurface = PreviousSurfaces[element];

                if (previousSurface.Count != element.BoundaryNodes.Count)
                    return;

                List<(double, double, double)> translations = new List<(double, double, double)>();

                // Points are paired by index, so PreviousSurfaces entries must follow the
                // BoundaryNodes order; only fixed nodes that actually moved contribute a shift.
                for (int i = 0; i < previousSurface.Count; i++)
                {
                    if (!element.BoundaryNodes[i].IsFreeNode && !element.BoundaryNodes[i].Point.IsAlmostEqualTo(previousSurface[i]))
                        translations.Add((element.BoundaryNodes[i].Point.X - previousSurface[i].X, element.BoundaryNodes[i].Point.Y - previousSurface[i].Y, element.BoundaryNodes[i].Point.Z - previousSurface[i].Z));
                }

                if (translations.Count == 0)
                    return;

                (double, double, double) translation = translations.First();
                // Horizontal surface: every shift must share the Z part within 0.001, otherwise
                // nothing moves; only that Z part is applied.
                if (IsElementHorizontal(nodalElement))
                {
                    if (translations.Count(t => Math.Abs(t.Item3 - translation.Item3) < 0.001) != translations.Count)
                        return;

                    translation.Item1 = 0;
                    translation.Item2 = 0;
                }
                else if (IsElementVertical(nodalElement))
                {
                    // Vertical surface: every shift must share its X and Y parts within 0.001; the
                    // Z part is ignored.
                    if (translations.Count(t => Math.Abs(t.Item1 - translation.Item1) < 0.001 && Math.Abs(t.Item2 - translation.Item2) < 0.001) != translations.Count)
                        return;

                    Vector normal = element.Surface.NormalAtParameter(0.5, 0.5);

                    Vector horizontalTranslation = Vector.ByCoordinates(translation.Item1, translation.Item2, 0);
                    Vector zAxis = Vector.ZAxis();

                    // A shift along the wall, parallel to the normal turned a quarter turn about
                    // Z, leaves the free nodes where they are.
                    if (horizontalTranslation.IsParallel(normal.Rotate(zAxis, 90)))
                        return;

                    double normalLength = Math.Pow(normal.Length, 2);
                    double dot = horizontalTranslation.X * normal.X + horizontalTranslation.Y * normal.Y;

                    // The horizontal shift is projected onto the normal: t =
                    // (shift·normal)/|normal|². Example: normal (1,0,0), shift (0.3,0.4,0) gives t
                    // = 0.3 and an applied shift of (0.3,0,0).
                    double t = dot / normalLength;

                    translation.Item1 = t * normal.X;
                    translation.Item2 = t * normal.Y;
                    translation.Item3 = 0;
                }
                else
                {
                    // Inclined surface: all three parts of every shift must match the first within
                    // 0.001.
                    if (translations.Count(t => Math.Abs(t.Item1 - translation.Item1) < 0.001 && 
                                                Math.Abs(t.Item2 - translation.Item2) < 0.001 &&
                                                Math.Abs(t.Item3 - translation.Item3) < 0.001) != translations.Count)
                        return;
                }

                foreach (Node node in element.BoundaryNodes.Where(n => n.IsFreeNode))
                    node.Point = Point.ByCoordinates(node.Point.X + translation.Item1, node.Point.Y + translation.Item2, node.Point.Z + translation.Item3);
            }
        }

        /// <summary>
        /// Processes elements in NodalElements order and rebuilds geometry once after all free
        /// nodes have moved.
        /// </summary>
        private static void ResolveFreeNodes()
        {
            foreach (NodalElement element in NodalElements)
            {
                ResolveFreeNodes(element);
            }

            UpdateGeometries();
        }

        /// <summary>
        /// Valid means some node in Nodes has the same Weight and an almost equal point; it need
        /// not be the same instance. Null is never valid.
        /// </summary>
        private static bool IsNodeValid(Node node)
        {
            if (node == null)
                return false;

            foreach (Node n in Nodes)
            {
                if (n != null && (n.Weight == node.Weight && n.Point.IsAlmostEqualTo(node.Point)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A curve is vertical only if it is a Line whose ends share X and Y within 1e-4, so arcs
        /// never qualify. A surface is vertical when its mid-parameter normal has Z within 1e-4 of
        /// zero and the normal at every vertex almost equals it.
        /// </summary>
        private static bool IsElementVertical(NodalElement nodalElement)
        {
            double tolerance = Math.Pow(10, -4);

            if (nodalElement is NodalCurve)
            {
                NodalCurve element = (NodalCurve)nodalElement;

                Curve crv = element.Curve;

                return (crv is Line && Math.Abs(crv.StartPoint.X - crv.EndPoint.X) < tolerance && Math.Abs(crv.StartPoint.Y - crv.EndPoint.Y) < tolerance);
            }
            else if (nodalElement is NodalSurface)
            {
                NodalSurface element = (NodalSurface)nodalElement;

                Surface srf = element.Surface;
                Vector normal = srf.NormalAtParameter(0.5, 0.5);

                if (Math.Abs(normal.Z) > tolerance)
                    return false;

                foreach (Point point in srf.Vertices.Select(v => v.PointGeometry))
                {
                    if (!srf.NormalAtPoint(point).IsAlmostEqualTo(normal))
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// A curve counts when it is a Line with ends at the same Z within 1e-4. A surface counts
        /// only when its mid-parameter normal has Z within 1e-4 of +1, so a downward-facing normal
        /// fails, and the normal at each vertex must almost equal it.
        /// </summary>
        private static bool IsElementHorizontal(NodalElement nodalElement)
        {
            double tolerance = Math.Pow(10, -4);

            if (nodalElement is NodalCurve)
            {
                NodalCurve element = (NodalCurve)nodalElement;

                Curve crv = element.Curve;

                return (crv is Line && Math.Abs(crv.StartPoint.Z - crv.EndPoint.Z) < tolerance);
            }
            else if (nodalElement is NodalSurface)
            {
                NodalSurface element = (NodalSurface)nodalElement;

                Surface srf = element.Surface;
                Vector normal = srf.NormalAtParameter(0.5, 0.5);

                if (Math.Abs(1 - normal.Z) > tolerance)
                    return false;

                foreach (Point point in srf.Vertices.Select(v => v.PointGeometry))
                {
                    if (!srf.NormalAtPoint(point).IsAlmostEqualTo(normal))
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects nodes reached through joining elements whose X and Y lie within 1e-4 of the
        /// given x and y, recursing from each match. The caller's inspected list is mutated and
        /// stops any element being visited twice, which ends the recursion; Distinct removes nodes
        /// found along several paths.
        /// </summary>
        private static List<Node> GetVerticalChain(Node node, double x, double y, List<NodalElement> inspected)
        {
            List<Node> chain = new List<Node>();

            foreach (NodalElement element in node.JoiningElements)
            {
                if (inspected.Contains(element))
                    continue;

                inspected.Add(element);

                foreach(Node n in element.Nodes)
                {
                    if (Math.Abs(x - n.Point.X) > Math.Pow(10, -4) || Math.Abs(y - n.Point.Y) > Math.Pow(10, -4))
                        continue;

                    chain.Add(n);
                    chain.AddRange(GetVerticalChain(n, x, y, inspected));
                }
            }

            return chain.Distinct().ToList();
        }
        /// <summary>
        /// Same walk as GetVerticalChain, but a node qualifies when its Z lies within 1e-4 of the
        /// given z.
        /// </summary>
        private static List<Node> GetHorizontalChain(Node node, double z, List<NodalElement> inspected)
        {
            List<Node> chain = new List<Node>();

            foreach (NodalElement element in node.JoiningElements)
            {
                if (inspected.Contains(element))
                    continue;

                inspected.Add(element);

                foreach (Node n in element.Nodes)
                {
                    if (Math.Abs(z - n.Point.Z) > Math.Pow(10, -4))
                        continue;

                    chain.Add(n);
                    chain.AddRange(GetHorizontalChain(n, z, inspected));
                }
            }

            return chain.Distinct().ToList();
        }

        /// <summary>
        /// The Updated flag of every element is cleared first, so the pass begins with all elements
        /// marked not updated before each node calls UpdateElements(true).
        /// </summary>
        private static void UpdateGeometries()
        {
            NodalElements.ForEach(n => n.Updated = false);

            foreach(Node node in Nodes)
            {
                node.UpdateElements(true);
            }
        }

        /// <summary>
        /// Forwards to the two-argument overload with null as the second argument.
        /// </summary>
        private static void PrepareNodalElements(List<AnalyticalElement> analyticalElements)
        {
            PrepareNodalElements(analyticalElements, null);
        }
    }
}
