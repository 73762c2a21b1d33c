using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using Dynamo.Graph.Nodes;
using DynamoServices;
using System;
using System.Collections.Generic;
using System.Linq;
using Point = Autodesk.DesignScript.Geometry.Point;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Surface = Autodesk.DesignScript.Geometry.Surface;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Element = Revit.Elements.Element;
using Revit.Elements;
using RevitServices.Persistence;
using AnalyticalAutomation.Properties;
using RevitExtensionsTeltaLia;
using AnalyticalAutomation.AnalyticalElements;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    public static partial class AnalyticalAdjustment
    {
        /// <summary>
        /// Prepare NodalElements and NodalPoints from the given Revit analytical members and panels
        /// </summary>
        /// <param name="analyticalElements">Analytical members and panels to convert</param>
        /// <param name="prioritySet">Priorities used to assign weights to the nodal elements</param>
        private static void PrepareNodalElements(List<AnalyticalElement> analyticalElements, AdjustmentPrioritySet prioritySet)
        {
            #region Mapping and Clearing Data
            //Store updated adjusted geometry into a temporary mapping
            //before clearing to reassign the updated geometries
            //with the new set of analytical elements
            Dictionary<AnalyticalElement, Curve> mappedCurves = new Dictionary<AnalyticalElement, Curve>();
            Dictionary<AnalyticalElement, Surface> mappedSurfaces = new Dictionary<AnalyticalElement, Surface>();

            //If NodalElements already has data from previous iteration
            if (NodalElements.Count > 0)
            {
                //For Nodal elements, store modified geometry into a temporary mapping
                foreach (var nodalElement in NodalElements)
                {
                    // Adjusted geometry is keyed by the analytical element so it can be put back
                    // on the new nodal element built for the same element below.
                    if (nodalElement is NodalCurve nodalCurve)
                        mappedCurves.Add(nodalCurve.Element, nodalCurve.Curve);

                    if (nodalElement is NodalSurface nodalSurface)
                        mappedSurfaces.Add(nodalSurface.Element, nodalSurface.Surface);
                }
            }

            //Clear lists containing data from previous iteration
            Nodes.Clear();
            // These lists are cleared only after the mapping is captured. Clearing first would
            // lose the geometry adjusted in the previous iteration.
            NodalElements.Clear();
            PreviousCurves.Clear();
            PreviousSurfaces.Clear();
            #endregion

            #region Create NodalElements using Analytical Elements
            foreach (AnalyticalElement analyticalElement in analyticalElements)
            {
                if (analyticalElement is null)
                    continue;

                if(analyticalElement is AnalyticalMember analyticalMember)
                {
                    //Create a Nodal Member and add it to the Nodal Elements list
                    var nodalMember = new NodalCurve(analyticalMember);

                    if (mappedCurves.Count > 0 && mappedCurves.ContainsKey(analyticalElement))
                        nodalMember.Curve = mappedCurves[analyticalElement];

                    NodalElements.Add(nodalMember);

                    // The snapshot holds new Point instances, not the node points themselves. It
                    // is taken after any mapped curve has been assigned.
                    PreviousCurves.Add(nodalMember, new List<Point>());
                    foreach (var p in nodalMember.Nodes.Select(n => n.Point))
                        PreviousCurves[nodalMember].Add(Point.ByCoordinates(p.X, p.Y, p.Z));
                }
                else if(analyticalElement is AnalyticalPanel analyticalPanel)
                {
                    //Create a Nodal Panel and add it to the Nodal Elements list
                    var nodalPanel = new NodalSurface(analyticalPanel);

                    if (mappedSurfaces.Count > 0 && mappedSurfaces.ContainsKey(analyticalElement))
                        nodalPanel.Surface = mappedSurfaces[analyticalElement];

                    NodalElements.Add(nodalPanel);

                    PreviousSurfaces.Add(nodalPanel, new List<Point>());
                    foreach (var p in nodalPanel.Nodes.Select(n => n.Point))
                        PreviousSurfaces[nodalPanel].Add(Point.ByCoordinates(p.X, p.Y, p.Z));
                }
            }
            #endregion

            #region Weights Assignments to NodalElements
            // Without a priority set the nodal elements are still created, but no weight is
            // updated.
            if (prioritySet is null)
                return;

            // Each priority gets its own weight, in list order. Front priorities count up from 1
            // and back priorities count down from -1, so [Front, Back, Front, Back] gives 1, -1,
            // 2, -2.
            double freeValueFront = 0;
            double freeValueBack = 0;

            foreach (AdjustmentPriority priority in prioritySet.AdjustmentPriorities)
            {
                switch (priority.Type)
                {
                    case AdjustmentPriorityType.BringElementsToFront:
                    case AdjustmentPriorityType.SendElementsToBack:
                        double weightVal = 0;

                        if(priority.Type == AdjustmentPriorityType.BringElementsToFront)
                        {
                            freeValueFront++;
                            weightVal = freeValueFront;
                        }
                        else
                        {
                            freeValueBack--;
                            weightVal = freeValueBack;
                        }

                        foreach (Element element in priority.Elements)
                        {
                            // The underlying Revit elements are compared, not the wrapper objects.
                            // One element can match several nodal elements.
                            foreach (var nodalElement in NodalElements.Where(x=> x.Element.InternalElement == element.InternalElement))
                                nodalElement.UpdateWeight(weightVal);
                        }
                        break;

                    case AdjustmentPriorityType.BringCategoryToFront:
                    case AdjustmentPriorityType.SendCategoryToBack:
                        double valCat = 0;

                        if (priority.Type == AdjustmentPriorityType.BringCategoryToFront)
                        {
                            freeValueFront++;
                            valCat = freeValueFront;
                        }
                        else
                        {
                            freeValueBack--;
                            valCat = freeValueBack;
                        }

                        foreach (var nodalElement in NodalElements)
                        {
                            // The casts assume every non-planar nodal element wraps an
                            // AnalyticalMember and every planar one wraps an AnalyticalPanel. Any
                            // other pairing throws InvalidCastException.
                            if (!nodalElement.IsPlanar && ((AnalyticalMember)nodalElement.Element).InternalAnalyticalMember.StructuralRole.Equals(priority.StructuralRole))
                                nodalElement.UpdateWeight(valCat);

                            else if (nodalElement.IsPlanar && ((AnalyticalPanel)nodalElement.Element).InternalAnalyticalPanel.StructuralRole.Equals(priority.StructuralRole))
                                nodalElement.UpdateWeight(valCat);
                        }
                        break;

                    case AdjustmentPriorityType.BringBoundingBoxToFront:
                    case AdjustmentPriorityType.SendBoundingBoxToBack:

                        double valBox = 0;

                        if (priority.Type == AdjustmentPriorityType.BringBoundingBoxToFront)
                        {
                            freeValueFront++;
                            valBox = freeValueFront;
                        }
                        else
                        {
                            freeValueBack--;
                            valBox = freeValueBack;
                        }

                        foreach (var nodalElement in NodalElements) 
                        {
                            if(nodalElement is NodalCurve nodalCurve)
                            {
                                if (priority.InclusiveBoundingBox)//Needs to tbe within the bounding box
                                {
                                    // Only the two endpoints are tested; points between them are
                                    // not checked.
                                    if (priority.BoundingBox.Contains(nodalCurve.Curve.StartPoint) && priority.BoundingBox.Contains(nodalCurve.Curve.EndPoint))
                                        nodalCurve.UpdateWeight(valBox);
                                }
                                else //Just needs to intersect with the bounding box
                                {
                                    // Without the inclusive flag, any intersection of the curve
                                    // with the cuboid built from the box is enough.
                                    if (priority.BoundingBox.ToCuboid().DoesIntersect(nodalCurve.Curve))
                                        nodalCurve.UpdateWeight(valBox);
                                }
                            }

                            else if(nodalElement is NodalSurface nodalSurface)
                            {
                                if (priority.InclusiveBoundingBox)
                                {
                                    bool isWithinBoundingBox = true;
                                    // Only boundary nodes are tested. A surface with no boundary
                                    // nodes counts as inside the box.
                                    foreach (var node in nodalSurface.BoundaryNodes)
                                    {
                                        if (!priority.BoundingBox.Contains(node.Point)) // If any node is outside, mark as false
                                        {
                                            isWithinBoundingBox = false;
                                            break; // No need to check further if a node is outside
                                        }
                                    }
                                    if (isWithinBoundingBox)
                                        nodalSurface.UpdateWeight(valBox);
                                }
                                else
                                {
                                    if (priority.BoundingBox.ToCuboid().DoesIntersect(nodalSurface.Surface))
                                        nodalSurface.UpdateWeight(valBox);
                                }
                            }
                        }
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// A node that aligns structural geometry with underlying physical structural 
        /// columns based on Bounding box relationship.
        /// </summary>
        /// <param name="structuralElements">Structural elements to align</param>
        /// <param name="geometry">Geometry of the structural elements</param>
        /// <param name="alignedElements">Ids of elements that are already aligned and are skipped</param>
        /// <returns>The structural elements with their aligned geometry</returns>
        [MultiReturn(["structuralElements", "geometry"])]
        [NodeName("Compute Aligned Geometry")]
        [NodeCategory("Align")]
        public static Dictionary<string, object> ComputeAlignedGeometry(List<Element> structuralElements,
            List<Autodesk.DesignScript.Geometry.Geometry> geometry, HashSet<long> alignedElements)
        {
            //Tracing Start because this is a custom node
            var stopwatch = RevitShared.TracingStart();
            // Released Revit API objects are purged both before and after the alignment.
            Document.Application.PurgeReleasedAPIObjects();

            var autodeskDictionary = AnalyticalAutomation.Utilities.AdjustmentUtilities.AsDictionary(structuralElements, geometry);
            // Empty input returns empty key and value collections straight away.
            if (autodeskDictionary.Count == 0)
                return new Dictionary<string, object> { { "structuralElements", autodeskDictionary.Keys },
                    { "geometry", autodeskDictionary.Values } };

            Extensions.UpdateStatusWindowMessage(Resources.R185);
            //Look for bounding box elements of both structural columns
            //Highest priority goes to structural columns
            var structColumns = new Dictionary<Element, Geometry>(autodeskDictionary
                .Where(x => x.Key?.InternalElement != null &&
                (BuiltInCategory)x.Key.InternalElement.Category.BuiltInCategory == BuiltInCategory.OST_StructuralColumns)
                .ToDictionary(x => x.Key, y => y.Value))
                .OrderBy(x => x.Value.BoundingBox.MinPoint.Z)
                .ToDictionary(x => x.Key, y => y.Value);

            //Find elements that are at the top of the oldColumn and join with the alignedColumn
            var categories = new List<BuiltInCategory> { BuiltInCategory.OST_StructuralColumns };

            //Retrieve bounding box map for joined filter
            var bboxMap = AnalyticalAutomation.Utilities.AdjustmentUtilities.GetElementsBoundingBoxMap(categories);

            //Inflate only the top of the bounding box to retrieve elements at the top
            var options = new AnalyticalAutomation.Utilities.InflateOptions(AnalyticalAutomation.Utilities.InflateType.TopOnly);

            // Columns run in ascending order of bounding box MinPoint.Z. The reference geometry is
            // read from autodeskDictionary rather than structColumns, so a column already moved by
            // a lower one is used with its new geometry.
            foreach (var sc in structColumns)
            {
                // Cancellation is checked once per column, so an abort takes effect between
                // columns.
                if (Extensions.IsOperationAborted())
                    throw new OperationCanceledException();

                var structElem = sc.Key;
                // A column without an internal element, without a bounding box or outside the
                // target categories gives no reference and is skipped.
                if (structElem.InternalElement is null || autodeskDictionary[sc.Key].BoundingBox is null || 
                    !categories.Contains((BuiltInCategory)structElem.InternalElement.Category.BuiltInCategory))
                    continue;

                //Retrieve the plane of the reference Geometry
                Plane plane = Plane.ByOriginNormal(autodeskDictionary[sc.Key].BoundingBox.MaxPoint, Vector.ZAxis());

                //Look for joined elements of the old column at its top face using the bounding box map
                var joinedElements = AnalyticalAutomation.Utilities.AdjustmentUtilities.FindJoinedElements(structElem.InternalElement, bboxMap, options);

                //If no joined elements are found, continue to the next structural column.
                if (joinedElements.Count == 0)
                    continue;

                //Loop over joined elements
                foreach (var id in joinedElements)
                {
                    var joinedElem = RevitShared.Document.GetElement(id).ToDSType(true);
                    // Only elements supplied to this node are changed. Ids listed in
                    // alignedElements are skipped even when they rest on a column.
                    if (joinedElem is null || !autodeskDictionary.ContainsKey(joinedElem) || alignedElements.Contains(id.Value))
                        continue;

                    // A null result leaves the joined element's current geometry in place.
                    var result = AnalyticalAutomation.Utilities.AdjustmentUtilities.AlignGeometryWithReference(autodeskDictionary[structElem], autodeskDictionary[joinedElem]);
                    if (result != null)
                        autodeskDictionary[joinedElem] = result;
                }
            }
            Document.Application.PurgeReleasedAPIObjects();
            RevitShared.TracingEnd(stopwatch);
            // Keys and Values come from the same dictionary and enumerate in matching order, so
            // the two outputs stay paired by index.
            return new Dictionary<string, object> { { "structuralElements", autodeskDictionary.Keys }, { "geometry", autodeskDictionary.Values } };
        }
    }
}
