/*
 * Realigns the analytical geometry of structural framing so that beam ends meet their supports and
 * roof beams sit on their roof planes, returning a new geometry list parallel to the element list.
 * A first pass intersects beams with columns and walls and snaps each beam end to the closest
 * support, recording every connected end in a shared visited map. Several roof helpers then run in
 * a fixed order over the same working geometry list, visited map and plane map. A final pass joins
 * beams that still have no connected end to the other beams they meet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitServices.Persistence;
using Dynamo.Graph.Nodes;
using Dynamo.Utilities;
using Autodesk.DesignScript.Interfaces;
using Revit.GeometryConversion;
using Revit.Elements;
using RevitServices.Transactions;
using Revit.GeometryReferences;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using AnalyticalAutomation.Utilities;
using Autodesk.Revit.DB.Analysis;
using DynamoRevitExtensionsTeltaLia;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using RevitExtensionsTeltaLia;
using AnalyticalAutomation.Properties;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    /// <summary>
    /// Provides utilities for adjusting analytical structural elements, including beams and rafters, 
    /// by aligning geometry relative to roof planes and structural connections.
    /// </summary>
    public static partial class AnalyticalAdjustment
    {
        /// <summary>
        /// Adjusts the geometry of beams and rafters to align with given roof planes and structural 
        /// positioning constraints. This includes connecting beam ends, aligning rafters, 
        /// stretching tie beams over roof bays, and ensuring proper intersections with other members.
        /// </summary>
        /// <param name="structuralElements">List of structural elements from the Revit model.</param>
        /// <param name="geometry">List of 3D geometries corresponding to each structural element.</param>
        /// <param name="rafters">Set of element IDs representing rafters.</param>
        /// <param name="horizontalBracings">Set of element IDs representing horizontal bracing elements.</param>
        /// <param name="purlins">Set of element IDs representing purlins.</param>
        /// <param name="beamsToBeConnected">List of beam element IDs to be connected to analytical supports.</param>
        /// <param name="beamsToBeConnectedEnd">List of integers specifying which end of each beam (0 = start, 1 = end) should be connected.</param>
        /// <param name="beamsSupport">List of element IDs that serve as supports for corresponding beams.</param>
        /// <param name="beamsFromRoof">List of beam element IDs that originate from the roof and need to be projected onto roof planes.</param>
        /// <param name="beamsPlanesIds">List of lists containing roof plane IDs for each beam in <paramref name="beamsFromRoof"/>.</param>
        /// <param name="roofPlanesIds">List of all available roof plane IDs.</param>
        /// <param name="roofPlanes">List of actual <see cref="Plane"/> objects corresponding to <paramref name="roofPlanesIds"/>.</param>
        /// <param name="geomData">Serialized geometrical data for all analytical elements, used for computing precise geometry updates.</param>
        /// <returns>
        /// A dictionary containing:
        /// - <c>structuralElements</c>: unchanged input element list,
        /// - <c>geometry</c>: updated geometry reflecting roof alignment and structural connectivity.
        /// </returns>
        [NodeName("Align Beams Geometry")]
        [NodeCategory("Align")]
        [MultiReturn(new string[] { "structuralElements", "geometry" })]
        public static Dictionary<string, object> AlignBeamsGeometry(List<Revit.Elements.Element> structuralElements,
                                                                    List<Autodesk.DesignScript.Geometry.Geometry> geometry,
                                                                    HashSet<long> rafters, HashSet<long> horizontalBracings, HashSet<long> purlins,
                                                                    List<long> beamsToBeConnected, List<int> beamsToBeConnectedEnd, List<long> beamsSupport,
                                                                    List<long> beamsFromRoof, List<List<int>> beamsPlanesIds, List<int> roofPlanesIds,
                                                                    List<Plane> roofPlanes, List<ElementGeometricalData> geomData)
        {
            // The start timestamp is handed to the tracing end call just before the normal return.
            DateTime start = RevitShared.TracingStart();

            // Basic input validation to ensure all input lists are consistent and properly initialized
            if (structuralElements == null || geometry == null ||
                structuralElements.Count != geometry.Count || geomData == null ||
                rafters == null || horizontalBracings == null || purlins == null ||
                beamsToBeConnected == null || beamsToBeConnectedEnd == null ||
                beamsSupport == null || beamsToBeConnected.Count != beamsToBeConnectedEnd.Count ||
                beamsSupport.Count != beamsToBeConnected.Count ||
                beamsFromRoof == null || beamsPlanesIds == null ||
                beamsFromRoof.Count != beamsPlanesIds.Count ||
                roofPlanesIds == null || roofPlanes == null || roofPlanes.Count != roofPlanesIds.Count)
            {
                // Any null or length mismatch among the parallel inputs returns them untouched
                // rather than indexing past a shorter list.
                return new Dictionary<string, object>
                {
                    { "structuralElements", structuralElements },
                    { "geometry", geometry }
                };
            }

            RevitExtensionsTeltaLia.Extensions.UpdateStatusWindowMessage(Resources.R183);

            // A shallow copy: every adjustment writes into this list, while the caller's list
            // stays unchanged. Later intersection searches still read the original geometry.
            List<Autodesk.DesignScript.Geometry.Geometry> geometryNew = new List<Autodesk.DesignScript.Geometry.Geometry>(geometry);

            // geomDataMap is keyed by element id, and indexMap maps an element id to its position
            // in structuralElements, which is also its position in geometry and geometryNew.
            Dictionary<long, ElementGeometricalData> geomDataMap = geomData.AsDictionary();
            Dictionary<long, int> indexMap = structuralElements.GetElementsIndexMap();
            // Holds, for each element id, the ends (0 start, 1 end) that have already been
            // connected. Later steps check an element and end pair here before reworking it, so an
            // end fixed by an earlier step is not moved again.
            Dictionary<long, List<int>> visitedElements = new Dictionary<long, List<int>>();
            InflateOptions iOptions = new InflateOptions(InflateType.AllSides);

            // Bounding boxes of columns and walls act as the support set for the first pass. The
            // framing boxes built two lines below are used for beam-to-beam intersections in the
            // last pass.
            Dictionary<ElementId, BoundingBoxXYZ> bBoxMapMass = AdjustmentUtilities.GetElementsBoundingBoxMap(new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_Walls }, null);
            List<Revit.Elements.Element> beams = structuralElements.Where(x => x != null && x.InternalElement != null && (long)x.InternalElement.Category.BuiltInCategory == (long)BuiltInCategory.OST_StructuralFraming).ToList();
            Dictionary<ElementId, BoundingBoxXYZ> bBoxMapBeams = AdjustmentUtilities.GetElementsBoundingBoxMap(new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming }, null);
            // The intersection nodes are grouped by beam id, so one group gathers that beam's end
            // nodes together with the supports found at each end.
            List<IGrouping<ElementId, ParentIntersectionNode>> intersections = AdjustmentUtilities.BuildIntersections(beams, bBoxMapMass, geometry, indexMap, geomDataMap, iOptions).GroupBy(x => x.Id).ToList();

            // For each beam, holds the direction of the support line it was snapped to.
            // ProjectRoofBeams reads this map.
            Dictionary<long, Vector> alignedElements = new Dictionary<long, Vector>();

            foreach (var group in intersections)
            {
                // The abort flag is checked once per beam so that a cancellation stops the run
                // with an OperationCanceledException instead of returning partial results.
                if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted())
                {
                    throw new OperationCanceledException();
                }

                var list = group.ToList();
                if (list.Count == 0) 
                    continue;

                // If the element has supports from both ends => connect geometry with both connected supports.
                int index = -1;
                if (indexMap.TryGetValue(group.Key.Value, out index))
                {
                    if (geometryNew[index] != null && geometryNew[index] is Autodesk.DesignScript.Geometry.Curve curve)
                    {
                        // A horizontal beam is handled as a span between two supports. The closest
                        // support is looked up for each end, and then both ends are rebuilt
                        // together.
                        if (curve.IsHorizontal())
                        {
                            TrimExtendData origin_1 = new TrimExtendData(list[0].Id, curve, list[0].End, false, false);
                            TrimExtendData origin_2 = new TrimExtendData(list[1].Id, curve, list[1].End, false, false);
                            List<TrimExtendData> data_1 = TrimExtendDataUtils.GetTrimExtendData(list[0].Children, indexMap, geometryNew);
                            List<TrimExtendData> data_2 = TrimExtendDataUtils.GetTrimExtendData(list[1].Children, indexMap, geometryNew);

                            // For each end node, the closest of its child supports is picked
                            // relative to that end. A null result means no usable support was
                            // found at that end.
                            TrimExtendData targetData_1 = TrimExtendDataUtils.GetClosestTrimExtendData(data_1, origin_1, geomDataMap);
                            TrimExtendData targetData_2 = TrimExtendDataUtils.GetClosestTrimExtendData(data_2, origin_2, geomDataMap);
                            Autodesk.DesignScript.Geometry.Geometry targetGeometry_1 = targetData_1 != null ? targetData_1.Geometry : null;
                            Autodesk.DesignScript.Geometry.Geometry targetGeometry_2 = targetData_2 != null ? targetData_2.Geometry : null;

                            if (targetGeometry_1 != null || targetGeometry_2 != null)
                            {
                                Autodesk.DesignScript.Geometry.Point pointToCreate_1 = null;
                                Autodesk.DesignScript.Geometry.Point pointToCreate_2 = null;

                                // Both ends have a support, so both are marked visited and each
                                // end is moved onto its own support. The direction is recorded
                                // only when the first support is a line.
                                if (targetGeometry_1 != null && targetGeometry_2 != null)
                                {
                                    visitedElements.Add(group.Key.Value, 0);
                                    visitedElements.Add(group.Key.Value, 1);
                                    pointToCreate_1 = AdjustmentUtilities.ConnectMainBeamEndWithSupportAtEnd(targetGeometry_1, curve, 0, true);
                                    pointToCreate_2 = AdjustmentUtilities.ConnectMainBeamEndWithSupportAtEnd(targetGeometry_2, curve, 1, true);
                                    if (targetGeometry_1 is Autodesk.DesignScript.Geometry.Line targetLine_1)
                                    {
                                        alignedElements.Add(group.Key.Value, targetLine_1.Direction);
                                    }
                                }
                                else
                                {
                                    Autodesk.DesignScript.Geometry.Geometry targetGeometry = null;
                                    if (targetGeometry_1 != null)
                                    {
                                        visitedElements.Add(group.Key.Value, 0);
                                        targetGeometry = targetGeometry_1;
                                    }
                                    if (targetGeometry_2 != null)
                                    {
                                        visitedElements.Add(group.Key.Value, 1);
                                        targetGeometry = targetGeometry_2;
                                    }
                                    // Only one end has a support, and the same target is passed
                                    // for both ends. The last flag tells the helper which end
                                    // really has one. For example, with a support only at the end
                                    // side, targetGeometry is targetGeometry_2, end 0 is called
                                    // with false and end 1 with true.
                                    pointToCreate_1 = AdjustmentUtilities.ConnectMainBeamEndWithSupportAtEnd(targetGeometry, curve, 0, targetGeometry_1 != null);
                                    pointToCreate_2 = AdjustmentUtilities.ConnectMainBeamEndWithSupportAtEnd(targetGeometry, curve, 1, targetGeometry_2 != null);
                                    if (targetGeometry is Autodesk.DesignScript.Geometry.Line targetLine)
                                    {
                                        alignedElements.Add(group.Key.Value, targetLine.Direction);
                                    }
                                }

                                if (pointToCreate_1 != null && pointToCreate_2 != null)
                                {
                                    if (curve is Autodesk.DesignScript.Geometry.Line)
                                    {
                                        // The curve is rebuilt only when the two new endpoints
                                        // differ, so a support pair that collapses both ends onto
                                        // one point leaves the old geometry in place.
                                        if (!pointToCreate_1.IsAlmostEqualTo(pointToCreate_2))
                                        {
                                            geometryNew[index] = Autodesk.DesignScript.Geometry.Line.ByStartPointEndPoint(pointToCreate_1, pointToCreate_2);
                                        }
                                    }
                                    else if (curve is Autodesk.DesignScript.Geometry.Arc)
                                    {
                                        if (!pointToCreate_1.IsAlmostEqualTo(pointToCreate_2))
                                        {
                                            Autodesk.DesignScript.Geometry.Arc arc = curve as Autodesk.DesignScript.Geometry.Arc;
                                            // The arc keeps its original midpoint, the point at
                                            // parameter 0.5, as its third point, so only its ends
                                            // move and it still passes through the old middle.
                                            geometryNew[index] = Autodesk.DesignScript.Geometry.Arc.ByThreePoints(pointToCreate_1, arc.PointAtParameter(0.5), pointToCreate_2);
                                        }
                                    }

                                    origin_1.Dispose();
                                    origin_2.Dispose();
                                    TrimExtendDataUtils.DisposeAll(data_1);
                                    TrimExtendDataUtils.DisposeAll(data_2);
                                }
                            }
                        }
                        else
                        {
                            // A sloped beam gets its ends adjusted one at a time. Each origin is
                            // built from the current geometryNew entry, so the second end sees the
                            // result of the first adjustment.
                            for (int i = 0; i < list.Count; i++)
                            {
                                TrimExtendData origin = new TrimExtendData(list[i].Id, geometryNew[index], list[i].End, false, false);
                                List<TrimExtendData> data = TrimExtendDataUtils.GetTrimExtendData(list[i].Children, indexMap, geometryNew);
                                TrimExtendData targetData = TrimExtendDataUtils.GetClosestTrimExtendData(data, origin, geomDataMap);
                                if (targetData != null)
                                {
                                    TrimExtendDataUtils.AdjustGeometryEnd(indexMap, ref geometryNew, origin, targetData, geomDataMap, true);
                                    // Only ends that actually found a support are recorded as
                                    // visited.
                                    visitedElements.Add(origin.Id.Value, origin.End);
                                }
                                origin.Dispose();
                                TrimExtendDataUtils.DisposeAll(data);
                            }
                        }
                    }
                }
            }

            Dictionary<int, Plane> roofPlanesMap = new Dictionary<int, Plane>();
            for (int i = 0; i < roofPlanesIds.Count; i++)
            {
                // Dictionary.Add throws when a roof plane id is repeated.
                roofPlanesMap.Add(roofPlanesIds[i], roofPlanes[i]);
            }

            Dictionary<long, List<Tuple<int, Plane>>> beamsRoofPlanesMap = new Dictionary<long, List<Tuple<int, Plane>>>();
            for (int i = 0; i < beamsFromRoof.Count; i++)
            {
                List<Tuple<int, Plane>> list = new List<Tuple<int, Plane>>();
                for(int j = 0; j < beamsPlanesIds[i].Count; j++)
                {
                    // The indexer throws KeyNotFoundException when a beam refers to a plane id
                    // that is not in roofPlanesIds.
                    Plane plane = roofPlanesMap[beamsPlanesIds[i][j]];
                    list.Add(new Tuple<int, Plane>(beamsPlanesIds[i][j], plane));
                }
                // Each roof beam is linked to its list of (plane id, plane) pairs. A beam id that
                // appears twice in beamsFromRoof makes Add throw.
                beamsRoofPlanesMap.Add(beamsFromRoof[i], list);
            }

            // GetRoofExtremePoints fills this map for each roof plane id. ComputeRaftersPositions
            // and RecomputeRoofPlanes then read it.
            Dictionary<int, Tuple<Autodesk.DesignScript.Geometry.Point, Autodesk.DesignScript.Geometry.Point>> roofExtremesMap = new Dictionary<int, Tuple<Autodesk.DesignScript.Geometry.Point, Autodesk.DesignScript.Geometry.Point>>();
            // Rafters and purlins that already got a support in the first pass are collected here
            // so the roof steps can treat them differently.
            HashSet<long> visitedRafters = rafters.Where(x => visitedElements.ContainsKey(x)).ToHashSet();
            HashSet<long> visitedPurlins = purlins.Where(x => visitedElements.ContainsKey(x)).ToHashSet();
            // A snapshot of the visited map taken before the roof steps. Because it is a copy,
            // keys added later appear only in visitedElements, so the last pass can tell
            // connections made in the first pass from later ones. The inner end lists are shared
            // between the two dictionaries.
            Dictionary<long, List<int>> remainingVisitedElements = new Dictionary<long, List<int>>(visitedElements);
            // Elements with exactly one end connected in the first pass are captured now, before
            // later steps add ends. ConnectMainBeamsAtTheOtherEnd uses this list.
            List<KeyValuePair<long, List<int>>> filteredVisitedElements = visitedElements.Where(x => x.Value.Count == 1).ToList();

            GetRoofExtremePoints(roofPlanesIds, rafters, beamsRoofPlanesMap, indexMap, geometryNew, roofExtremesMap);

            // The following calls run in a set order and all share geometryNew, visitedElements
            // and the plane map. Each call reads the geometry as the previous calls left it, so
            // reordering them changes the result.
            ComputeRaftersPositions(structuralElements, geometry,
                                    rafters, visitedRafters, purlins, horizontalBracings,
                                    beamsRoofPlanesMap, visitedElements, indexMap, geomDataMap,
                                    geometryNew, bBoxMapBeams, bBoxMapMass, intersections, roofExtremesMap);

            // The plane map is passed by ref and is rebuilt from the rafter geometry just
            // computed, with the extreme points. Purlin ids are sorted first so the order does not
            // depend on the order of the HashSet.
            RecomputeRoofPlanes(ref beamsRoofPlanesMap, geometryNew, purlins.Order().ToList(), roofPlanesIds, indexMap, roofExtremesMap);

            // Roof beams are projected onto the recomputed planes, and the recorded support
            // directions in alignedElements are passed in as well.
            ProjectRoofBeams(beamsRoofPlanesMap, ref geometryNew, visitedPurlins, alignedElements,
                             visitedRafters, indexMap, intersections, geomDataMap);

            ConnectRafters(structuralElements, geometry,
                           rafters, visitedRafters, purlins, horizontalBracings,
                           beamsRoofPlanesMap, visitedElements,
                           indexMap, geomDataMap,
                           geometryNew, bBoxMapBeams, bBoxMapMass, intersections);

            // The explicit list of beams, each with the end (0 start, 1 end) and support to join,
            // is processed here, after rafters and roof beams have been placed.
            ConnectRoofBeams(ref geometryNew, beamsToBeConnected, beamsToBeConnectedEnd, beamsSupport,
                             indexMap, ref visitedElements, geomDataMap);

            // Beams that had only one end connected in the first pass now get their other end
            // connected.
            ConnectMainBeamsAtTheOtherEnd(structuralElements, geometry, filteredVisitedElements, indexMap,
                                          bBoxMapBeams, bBoxMapMass, intersections, geomDataMap, geometryNew, visitedElements);

            // The last pass takes only framing that has no connected end at all and searches it
            // against other framing boxes. Nodes with the most meeting beams are handled first, so
            // the busiest junctions are fixed before the simpler ones.
            List<ParentIntersectionNode> newIntersections = AdjustmentUtilities.BuildIntersections(beams.Where(x => !visitedElements.ContainsKey(x.InternalElement.Id.Value)).ToList(),
                                                                                                   bBoxMapBeams, geometry, indexMap,
                                                                                                   geomDataMap, iOptions).OrderByDescending(x => x.Children.Count()).ToList();
            for (int m = 0; m < newIntersections.Count; m++)
            {
                if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted())
                {
                    throw new OperationCanceledException();
                }

                // An end may already have been connected by an earlier node in this loop, and such
                // ends are skipped.
                if (visitedElements.Contains(newIntersections[m].Id.Value, newIntersections[m].End))
                    continue;

                int index = -1;
                if (indexMap.TryGetValue(newIntersections[m].Id.Value, out index) && geometryNew[index] != null)
                {
                    TrimExtendData origin = new TrimExtendData(newIntersections[m].Id, geometryNew[index], newIntersections[m].End, false, false);
                    List<TrimExtendData> data = TrimExtendDataUtils.GetTrimExtendData(newIntersections[m].Children, indexMap, geometryNew);
                    // The per-element tolerance limits which neighbouring members count as meeting
                    // this end.
                    double tol = ElementGeometricalData.GetTolerance(structuralElements[index].InternalElement, geomDataMap);
                    List<TrimExtendData> referencesData = TrimExtendDataUtils.GetAllTrimExtendDataInTolerance(data, origin, tol, geomDataMap);

                    List<TrimExtendData> filteredRefD = new List<TrimExtendData>();
                    List<IntersectionNode> refWithConn = new List<IntersectionNode>();
                    // Neighbours already connected before the roof steps are used as they are. The
                    // others are passed on to GetIntersectionNodes, which may add nodes to
                    // refWithConn through its ref parameter.
                    foreach (var refD in referencesData)
                    {
                        if (remainingVisitedElements.ContainsKey(refD.Id.Value))
                        {
                            refWithConn.Add(new IntersectionNode(refD.Id, refD.End));
                            continue;
                        }
                        filteredRefD.Add(refD);
                    }

                    AdjustmentUtilities.GetIntersectionNodes(iOptions, bBoxMapMass, geometry,
                                                             indexMap, intersections, filteredRefD,
                                                             ref refWithConn, geomDataMap, false);

                    // Fallback when nothing qualifies: if no neighbour is within tolerance, every
                    // child node is used; otherwise every neighbour within tolerance is used.
                    if (refWithConn.Count == 0)
                    {
                        if (referencesData.Count == 0)
                        {
                            refWithConn = newIntersections[m].Children;
                        }
                        else
                        {
                            foreach (TrimExtendData refD in referencesData)
                            {
                                refWithConn.Add(new IntersectionNode(refD.Id, refD.End));
                            }
                        }
                    }

                    // The data is rebuilt from the chosen nodes against the current geometry, and
                    // the origin is appended so that it can be paired with its neighbours.
                    data = TrimExtendDataUtils.GetTrimExtendData(refWithConn, indexMap, geometryNew);
                    data.Add(origin);
                    // Entries with End -1 are not tied to a member end and are left out of the
                    // pairing.
                    List<TrimExtendData> fData = data.Where(x => x.End != -1).ToList();
                    // From the end-bearing entries, the pair with the largest angle between them
                    // is adjusted first to meet at a common point. With fewer than two entries
                    // null is passed, and the returned center then serves as a reference for the
                    // remaining ends.
                    Autodesk.DesignScript.Geometry.Point center = TrimExtendDataUtils.AdjustTrimExtendDataPairGeometries(fData.Count > 1 ? fData.AsPairs().OrderByDescending(x => x.Angle).FirstOrDefault() : null,
                                                                                                                         iOptions, structuralElements, indexMap, ref geometryNew,
                                                                                                                         ref visitedElements, geomDataMap, null, null);

                    foreach (TrimExtendData d in data)
                    {
                        if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted())
                        {
                            throw new OperationCanceledException();
                        }

                        if (d.End == -1 || visitedElements.Contains(d.Id.Value, d.End))
                            continue;

                        int i = -1;
                        if (indexMap.TryGetValue(d.Id.Value, out i))
                        {
                            // Each remaining unvisited end is joined to its closest other entry,
                            // measured with respect to center. The end is marked visited before
                            // its geometry changes.
                            TrimExtendData extreme = TrimExtendDataUtils.GetClosestTrimExtendData(data, d, geomDataMap, center);
                            if (extreme != null)
                            {
                                visitedElements.Add(d.Id.Value, d.End);
                                if (geometryNew[i] is Autodesk.DesignScript.Geometry.Curve curve)
                                {
                                    TrimExtendDataUtils.AdjustGeometryEnd(indexMap, ref geometryNew, d, extreme, geomDataMap, true);
                                    // The horizontality test uses the curve as it was before
                                    // AdjustGeometryEnd. The adjusted curve is reloaded just
                                    // below, before it is pulled onto the plane.
                                    if (curve.IsHorizontal())
                                    {
                                        // The cross product of the target's normal at its end with
                                        // the target's plane normal gives the normal of a plane
                                        // through the target's plane origin. When its length is
                                        // near zero (not above 1e-4) the two normals are parallel,
                                        // no plane is defined, and the beam is left as is.
                                        Vector cross = extreme.Geometry.GetDefaultNormal(extreme.End).Cross(extreme.Plane.Normal);
                                        if (!MathComparisonUtils.IsLessThanOrAlmostEqual(cross.Length, 1e-4))
                                        {
                                            Plane newP = Plane.ByOriginNormal(extreme.Plane.Origin, cross.Normalized());

                                            Autodesk.DesignScript.Geometry.Curve newCurve = null;
                                            try
                                            {
                                                curve = geometryNew[i] as Autodesk.DesignScript.Geometry.Curve;
                                                // The pulled curve goes through a round trip via the
                                                // Revit types. Any exception leaves newCurve null so
                                                // that the adjusted geometry is kept.
                                                newCurve = curve.PullOntoPlane(newP).ToRevitType(true).ToProtoType();
                                            }
                                            catch (Exception) { newCurve = null; }
                                            // The projection is accepted only if the beam stays
                                            // horizontal, so this step cannot tilt a level beam.
                                            if (newCurve != null && newCurve.IsHorizontal())
                                            {
                                                geometryNew[i] = newCurve;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The origin was appended to data, so it is disposed together with the
                    // neighbour entries.
                    TrimExtendDataUtils.DisposeAll(data);
                }
            }

            // The Revit API objects created during the passes are released before the results are
            // returned.
            RevitShared.Document.Application.PurgeReleasedAPIObjects();
            RevitShared.TracingEnd(start);

            // The element list is returned in its original order, so each entry of geometryNew
            // still lines up with its element by index.
            return new Dictionary<string, object>
            {
                { "structuralElements", structuralElements },
                { "geometry", geometryNew }
            };
        }
    }
}
