/*
 * Adjusts the analytical curves of roof framing (rafters, main beams and roof beams) by trimming,
 * extending, projecting and pulling them, and writes each new curve back into the shared results
 * list at the element's position from structuralElementsIndex. The methods share a visitedElements
 * map from element id to the ends already connected; they read it to skip finished ends and add to
 * it after each adjustment, so an end handled by one method is left alone by another that runs
 * later. The connection methods follow one pattern: gather the members meeting an end, keep those
 * within the element's tolerance, pair up the candidate ends and adjust the pair with the largest
 * Angle first, then move every other unvisited end to its closest candidate near the point that
 * adjustment returns. Rafters whose pair lies on two different inclined roof planes are joined on
 * the line where those planes intersect, and that line is cached per plane pair.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using AnalyticalAutomation.Utilities;
using Revit.Elements;
using Revit.GeometryConversion;

using DynamoServices;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using RevitExtensionsTeltaLia;

using Curve = Autodesk.DesignScript.Geometry.Curve;
using Element = Revit.Elements.Element;
using Line = Autodesk.DesignScript.Geometry.Line;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Point = Autodesk.DesignScript.Geometry.Point;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    public static partial class AnalyticalAdjustment
    {
        /// <summary>
        /// Connects both ends of every rafter. For each end it gathers the members meeting that end
        /// and picks the pair of candidate ends with the largest Angle. When both members of that
        /// pair are rafters on different inclined roof planes, it joins them on the planes'
        /// intersection line and then moves the remaining unvisited ends to the point that
        /// adjustment returns. If the chosen pair is not two rafters on distinct planes, that end
        /// gets no adjustment here.
        /// </summary>
        private static void ConnectRafters(
            List<Element> structuralElements,
            List<Geometry> geometry,
            HashSet<long> rafters,
            HashSet<long> raftersMainBeams,
            HashSet<long> purlins,
            HashSet<long> horizontalBracings,
            Dictionary<long, List<Tuple<int, Plane>>> inclinedRoofPlanes,
            Dictionary<long, List<int>> visitedElements,
            Dictionary<long, int> structuralElementsIndex,
            Dictionary<long, ElementGeometricalData> geomDataDict,
            List<Geometry> results,
            Dictionary<ElementId, BoundingBoxXYZ> framingBoundingBoxMap,
            Dictionary<ElementId, BoundingBoxXYZ> columnWallsBoundingBoxMap,
            List<IGrouping<ElementId, ParentIntersectionNode>> mainBeamsIntersectionsGroup)
        {
            // A single all-sides inflate option is reused for every intersection search and pair
            // adjustment in the method.
            InflateOptions inflateOpts = new InflateOptions(InflateType.AllSides);

            // Caches plane intersection lines keyed by (smaller plane index, larger plane index).
            // Rafters meeting across planes 3 and 1 and rafters meeting across planes 1 and 3
            // share the key (1,3), so each line is computed at most once per call.
            Dictionary<Tuple<int, int>, Line> rafterPlanesIntersections = new Dictionary<Tuple<int, int>, Line>();

            // Every rafter starts with both ends, 0 and 1, to process. The list follows the
            // HashSet's enumeration order.
            List<KeyValuePair<long, List<int>>> raftersWithEnds = new List<KeyValuePair<long, List<int>>>();
            foreach (long rafter in rafters)
            {
                raftersWithEnds.Add(new KeyValuePair<long, List<int>>(rafter, new List<int> { 0, 1 }));
            }

            for (int i = 0; i < raftersWithEnds.Count; i++)
            {
                // Checked once per rafter, so a user abort stops the work between rafters by
                // throwing OperationCanceledException.
                if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted())
                    throw new OperationCanceledException();

                int structuralElementIndex = -1;
                // Rafters with no entry in structuralElementsIndex are skipped without any
                // adjustment.
                if (structuralElementsIndex.TryGetValue(raftersWithEnds[i].Key, out structuralElementIndex))
                {
                    for (int j = 0; j < raftersWithEnds[i].Value.Count; j++)
                    {
                        // The end number is the loop position j, which matches the stored values
                        // {0, 1}. The intersection list built below is indexed by this end number.
                        int endIndex = j;

                        List<ParentIntersectionNode> intersections = AdjustmentUtilities.BuildIntersections(new List<Element> { structuralElements[structuralElementIndex] }, framingBoundingBoxMap, geometry, structuralElementsIndex, geomDataDict, inflateOpts);

                        if (intersections.Count == 0)
                            continue;

                        // Describes this rafter end using its current curve from results. It is
                        // appended to the candidates later so it can be paired with the members it
                        // meets.
                        TrimExtendData trimExtendedData = new TrimExtendData(new ElementId(raftersWithEnds[i].Key), results[structuralElementIndex], endIndex, false, false);

                        List<TrimExtendData> allData = TrimExtendDataUtils.GetTrimExtendData(new List<IntersectionNode>(intersections[endIndex].Children), structuralElementsIndex, results);
                        // Purlins and horizontal bracings are removed, so a rafter end is never
                        // paired with or moved to one of them here.
                        allData = allData.Where(x => !purlins.Contains(x.Id.Value) && !horizontalBracings.Contains(x.Id.Value)).ToList();

                        double tolerance = ElementGeometricalData.GetTolerance(structuralElements[structuralElementIndex].InternalElement, geomDataDict);
                        // Keeps only the candidates within the rafter's own tolerance of this end.
                        List<TrimExtendData> allDataSpan = TrimExtendDataUtils.GetAllTrimExtendDataInTolerance(allData, trimExtendedData, tolerance, geomDataDict);

                        List<TrimExtendData> tobeUsedData = new List<TrimExtendData>();
                        List<IntersectionNode> newChildren = new List<IntersectionNode>();
                        foreach (TrimExtendData x in allDataSpan)
                        {
                            // Members already in visitedElements, and other rafters, go straight
                            // in as intersection nodes at their stored end. All other candidates
                            // are resolved by GetIntersectionNodes, which appends its nodes to
                            // newChildren by reference.
                            if (visitedElements.ContainsKey(x.Id.Value) || rafters.Contains(x.Id.Value))
                            {
                                newChildren.Add(new IntersectionNode(x.Id, x.End));
                            }
                            else
                            {
                                tobeUsedData.Add(x);
                            }
                        }

                        AdjustmentUtilities.GetIntersectionNodes(inflateOpts, columnWallsBoundingBoxMap, geometry, structuralElementsIndex, mainBeamsIntersectionsGroup, tobeUsedData, ref newChildren, geomDataDict, true);

                        // Candidate data is rebuilt from the merged nodes, and the rafter's own
                        // end is appended so it can take part in the pairing.
                        allData = TrimExtendDataUtils.GetTrimExtendData(newChildren, structuralElementsIndex, results);
                        allData.Add(trimExtendedData);

                        // Only ends that are set (End != -1) may be paired, and each must be
                        // either not yet visited at that end or belong to a rafter main beam,
                        // which may be reused. Among the pairs, the one with the largest Angle is
                        // taken; FirstOrDefault gives null when no pair can be formed.
                        TrimExtendDataPair mostPerpData = Extensions.AsPairs(allData.Where(x => x.End != -1 && (!Extensions.Contains(visitedElements, x.Id.Value, x.End) || raftersMainBeams.Contains(x.Id.Value))).ToList()).OrderByDescending(x => x.Angle).FirstOrDefault();
                        Line intersectionLine = null;
                        // A plane-intersection join is attempted only when both members of the
                        // chosen pair are rafters that have inclined roof planes.
                        if (mostPerpData != null && raftersWithEnds != null && raftersWithEnds.Select(x => x.Key).Contains(mostPerpData.Item1.Id.Value) && raftersWithEnds != null && raftersWithEnds.Select(x => x.Key).Contains(mostPerpData.Item2.Id.Value) && inclinedRoofPlanes.ContainsKey(mostPerpData.Item1.Id.Value) && inclinedRoofPlanes.ContainsKey(mostPerpData.Item2.Id.Value))
                        {
                            // Only each rafter's first plane entry is used; its Item1 is the plane
                            // index that forms the cache key.
                            int index1 = inclinedRoofPlanes[mostPerpData.Item1.Id.Value].First().Item1;
                            int index2 = inclinedRoofPlanes[mostPerpData.Item2.Id.Value].First().Item1;
                            // Rafters whose first planes share an index are not adjusted in this
                            // step.
                            if (index1 != index2)
                            {
                                if (!rafterPlanesIntersections.ContainsKey(new Tuple<int, int>(Math.Min(index1, index2), Math.Max(index1, index2))))
                                {
                                    // The line is cached even when it is null, so a later pair on
                                    // the same two planes reuses that result instead of
                                    // intersecting again.
                                    intersectionLine = inclinedRoofPlanes[mostPerpData.Item1.Id.Value].First().Item2.IntersectPlane(inclinedRoofPlanes[mostPerpData.Item2.Id.Value].First().Item2);
                                    rafterPlanesIntersections.Add(new Tuple<int, int>(Math.Min(index1, index2), Math.Max(index1, index2)), intersectionLine);
                                }
                                else
                                {
                                    intersectionLine = rafterPlanesIntersections[new Tuple<int, int>(Math.Min(index1, index2), Math.Max(index1, index2))];
                                }

                                if (intersectionLine != null)
                                {
                                    // Adjusts both members of the pair using the intersection
                                    // line, receiving results and visitedElements by reference. It
                                    // returns the point that serves below as the target for the
                                    // remaining ends.
                                    Point chosenPoint = TrimExtendDataUtils.AdjustTrimExtendDataPairGeometries(mostPerpData, inflateOpts, structuralElements, structuralElementsIndex, ref results, ref visitedElements, geomDataDict, intersectionLine, raftersMainBeams);

                                    if (allData.Count > 1)
                                    {
                                        foreach (var trimExtendData in allData)
                                        {
                                            // The visited check is made per entry, so ends marked
                                            // by the pair adjustment or earlier in this loop are
                                            // not moved again.
                                            if (trimExtendData.End != -1 && !Extensions.Contains(visitedElements, trimExtendData.Id.Value, trimExtendData.End))
                                            {
                                                TrimExtendData closestData = TrimExtendDataUtils.GetClosestTrimExtendData(allData, trimExtendData, geomDataDict, chosenPoint);
                                                if (closestData != null)
                                                {
                                                    // Each remaining end is moved to its closest
                                                    // candidate near the chosen point and then marked
                                                    // visited, so later rafters leave it alone.
                                                    TrimExtendDataUtils.AdjustGeometryEnd(structuralElementsIndex, ref results, trimExtendData, closestData, geomDataDict);
                                                    Extensions.Add(visitedElements, trimExtendData.Id.Value, trimExtendData.End);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Disposes all candidate data built for this end, including the rafter's
                        // own appended entry.
                        TrimExtendDataUtils.DisposeAll(allData);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts the opposite end of beams whose first recorded end is already connected. It uses
        /// the same gathering, pairing and end-moving steps as ConnectRafters, but it does not
        /// filter out purlins or bracings and passes no plane intersection line.
        /// </summary>
        private static void ConnectMainBeamsAtTheOtherEnd(
          List<Element> structuralElements,
          List<Geometry> geometry,
          List<KeyValuePair<long, List<int>>> visitedBeamsToBeConnected,
          Dictionary<long, int> structuralElementsIndex,
          Dictionary<ElementId, BoundingBoxXYZ> framingBoundingBoxMap,
          Dictionary<ElementId, BoundingBoxXYZ> columnWallsBoundingBoxMap,
          List<IGrouping<ElementId, ParentIntersectionNode>> mainBeamsIntersectionsGroup,
          Dictionary<long, ElementGeometricalData> geomDataDict,
          List<Geometry> results,
          Dictionary<long, List<int>> visitedElements)
        {
            InflateOptions inflateOpts = new InflateOptions(InflateType.AllSides);

            for (int i = 0; i < visitedBeamsToBeConnected.Count; i++)
            {
                if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted())
                    throw new OperationCanceledException();

                int structuralElementIndex = -1;
                // Only Value[0] decides which end to process: a stored 0 gives other = 1, and any
                // other value gives 0. A beam recorded with both ends therefore still has one end
                // reprocessed.
                if (structuralElementsIndex.TryGetValue(visitedBeamsToBeConnected[i].Key, out structuralElementIndex))
                {
                    // Get the end of other side
                    int other = visitedBeamsToBeConnected[i].Value[0] == 0 ? 1 : 0;
                    List<ParentIntersectionNode> intersections = AdjustmentUtilities.BuildIntersections(new List<Element> { structuralElements[structuralElementIndex] }, framingBoundingBoxMap, geometry, structuralElementsIndex, geomDataDict, inflateOpts);
                    if (intersections.Count == 0)
                        continue;

                    TrimExtendData trimExtendedData = new TrimExtendData(new ElementId(visitedBeamsToBeConnected[i].Key), results[structuralElementIndex], other, false, false);

                    List<TrimExtendData> allData = TrimExtendDataUtils.GetTrimExtendData(new List<IntersectionNode>(intersections[other].Children), structuralElementsIndex, results);
                    double tolerance = ElementGeometricalData.GetTolerance(structuralElements[structuralElementIndex].InternalElement, geomDataDict);
                    List<TrimExtendData> allDataSpan = TrimExtendDataUtils.GetAllTrimExtendDataInTolerance(allData, trimExtendedData, tolerance, geomDataDict);

                    List<TrimExtendData> tobeUsedData = new List<TrimExtendData>();

                    List<IntersectionNode> newChildren = new List<IntersectionNode>();
                    foreach (TrimExtendData x in allDataSpan)
                    {
                        // Here only already-visited members pass straight through as nodes;
                        // rafters get no special treatment.
                        if (visitedElements.ContainsKey(x.Id.Value))
                        {
                            newChildren.Add(new IntersectionNode(x.Id, x.End));
                        }
                        else
                        {
                            tobeUsedData.Add(x);
                        }
                    }

                    AdjustmentUtilities.GetIntersectionNodes(inflateOpts, columnWallsBoundingBoxMap, geometry, structuralElementsIndex, mainBeamsIntersectionsGroup, tobeUsedData, ref newChildren, geomDataDict, true);

                    allData = TrimExtendDataUtils.GetTrimExtendData(newChildren, structuralElementsIndex, results);
                    allData.Add(trimExtendedData);

                    // Pairs are drawn only from set, unvisited ends, with no exception for rafter
                    // main beams. The pair with the largest Angle is used.
                    TrimExtendDataPair maxPerpData = Extensions.AsPairs(allData.Where(x => x.End != -1 && !Extensions.Contains(visitedElements, x.Id.Value, x.End)).ToList()).OrderByDescending(x => x.Angle).FirstOrDefault();

                    // No intersection line is given, so the utility adjusts the pair on its own.
                    // The point it returns is the target for the remaining ends below.
                    Point chosenPoint = TrimExtendDataUtils.AdjustTrimExtendDataPairGeometries(maxPerpData, inflateOpts, structuralElements, structuralElementsIndex, ref results, ref visitedElements, geomDataDict);

                    if (allData.Count > 1)
                    {
                        foreach (TrimExtendData trimExtendData in allData)
                        {
                            if (trimExtendData.End != -1 && !Extensions.Contains(visitedElements, trimExtendData.Id.Value, trimExtendData.End))
                            {
                                TrimExtendData closestData = TrimExtendDataUtils.GetClosestTrimExtendData(allData, trimExtendData, geomDataDict, chosenPoint);
                                if (closestData != null)
                                {
                                    TrimExtendDataUtils.AdjustGeometryEnd(structuralElementsIndex, ref results, trimExtendData, closestData, geomDataDict);
                                    Extensions.Add(visitedElements, trimExtendData.Id.Value, trimExtendData.End);
                                }
                            }
                        }
                    }

                    // Releases the candidate data created for this beam before moving on to the
                    // next one.
                    TrimExtendDataUtils.DisposeAll(allData);
                }
            }
        }

        //Project Roof Beams on the inclined planes at least one end...
        private static void ProjectRoofBeams(
          Dictionary<long, List<Tuple<int, Plane>>> inclinedRoofPlanes,
          ref List<Geometry> results,
          HashSet<long> purlinsMainBeams,
          Dictionary<long, Vector> mainBeamsColumnsDirections,
          HashSet<long> raftersMainBeams,
          Dictionary<long, int> structuralElementsIndex,
          List<IGrouping<ElementId, ParentIntersectionNode>> mainBeamsIntersectionsGroup,
          Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            // Every key in inclinedRoofPlanes must also be in structuralElementsIndex, because the
            // indexer throws KeyNotFoundException otherwise. Elements whose current result is not
            // a curve are left unchanged.
            foreach (KeyValuePair<long, List<Tuple<int, Plane>>> element in inclinedRoofPlanes)
            {
                int index = structuralElementsIndex[element.Key];

                if (results[index] is Curve originalCurve)
                {
                    // The first plane entry is treated as the primary plane; hostedPlanes holds
                    // every plane recorded for the beam.
                    Plane primaryInclinedPlane = inclinedRoofPlanes[element.Key].First().Item2;
                    List<Tuple<int, Plane>> hostedPlanes = inclinedRoofPlanes[element.Key];

                    #region Pulling on Plane by Norma to Plane
                    Line planesIntersection = null;
                    bool isProjectToPrimaryPlane = false;

                    // The projection direction defaults to Z but is only used for purlin main
                    // beams, which replace it with their stored column direction.
                    Vector dir = Vector.ZAxis();

                    // Purlin main beams with no recorded column direction are skipped entirely and
                    // keep their current curve.
                    if (purlinsMainBeams.Contains(element.Key))
                    {
                        if (!mainBeamsColumnsDirections.ContainsKey(element.Key))
                            continue;

                        isProjectToPrimaryPlane = true;
                        dir = mainBeamsColumnsDirections[element.Key];
                    }
                    else
                    {
                        // This try catch is needed for cases when we connect roof beams to the rafters (structural framing)
                        if (hostedPlanes.Count > 1)
                        {
                            // With two or more planes, only the first two are intersected. A
                            // failing intersection is swallowed and leaves planesIntersection
                            // null, so the beam falls through to the single-plane pull below.
                            try
                            {
                                //Intersection Line
                                planesIntersection = hostedPlanes[0].Item2.IntersectPlane(hostedPlanes[1].Item2);
                            }
                            catch (Exception)
                            {
                                // To prevent ending up in a catch error with this condition: XYZ.IsAlmostEqualTo(pt2XYZ, 0.00023068769530938305)
                            }
                        }
                    }

                    Curve adjustedCurve = null;
                    try
                    {
                        if (planesIntersection != null)
                        {
                            // The curve is first pulled onto the vertical plane containing the
                            // intersection line (X along the line, Y along Z), then onto the
                            // horizontal plane through the line's start. The result lies where
                            // those two planes meet, which is the intersection line itself when
                            // that line is level.
                            Plane planeOnIntersection = Plane.ByOriginXAxisYAxis(planesIntersection.StartPoint, planesIntersection.Direction, Vector.ZAxis());
                            adjustedCurve = originalCurve.PullOntoPlane(planeOnIntersection).ToRevitType().ToProtoType();

                            planeOnIntersection = Plane.ByOriginNormal(planesIntersection.StartPoint, Vector.ZAxis());
                            adjustedCurve = adjustedCurve.PullOntoPlane(planeOnIntersection).ToRevitType().ToProtoType();
                        }
                        else if (isProjectToPrimaryPlane)
                        {
                            // We don't want Projection for the case of the host beams that are supported on the 2 peaks 
                            if (!primaryInclinedPlane.IsOn(originalCurve.StartPoint) || !primaryInclinedPlane.IsOn(originalCurve.EndPoint))
                            {
                                // Projects along the column direction and keeps only the first
                                // resulting curve. A beam whose ends both lie on the primary plane
                                // is not projected, and adjustedCurve stays null.
                                adjustedCurve = originalCurve.Project(primaryInclinedPlane, dir).First() as Curve;
                            }
                        }
                        else
                        {
                            // When host beam is single.
                            adjustedCurve = originalCurve.PullOntoPlane(primaryInclinedPlane).ToRevitType().ToProtoType();
                        }

                        // Reverses the adjusted curve when its start lies nearer the original end,
                        // so ends 0 and 1 stay on the same sides. Example: for an original curve
                        // (0,0,0)→(10,0,0) and an adjusted start at (10,0,1), the distance to the
                        // original start is 10.05 and to the original end is 1, so the curve is
                        // reversed.
                        if (adjustedCurve != null && adjustedCurve.StartPoint.DistanceTo(originalCurve.StartPoint) > adjustedCurve.StartPoint.DistanceTo(originalCurve.EndPoint))
                        {
                            adjustedCurve = adjustedCurve.Reverse();
                        }
                    }
                    catch (Exception)
                    {
                        // Any geometry failure discards the adjustment, and results keeps the
                        // previous curve.
                        adjustedCurve = null;
                    }
                    #endregion

                    if (adjustedCurve != null)
                    {
                        results[index] = adjustedCurve;
                    }
                }
            }

            // Second pass: each end of a rafter main beam whose closest member is a vertical curve
            // is extended to that member.
            if (raftersMainBeams != null && raftersMainBeams.Count > 0)
            {
                for (int j = 0; j < mainBeamsIntersectionsGroup.Count; j++)
                {
                    if (!raftersMainBeams.Contains(mainBeamsIntersectionsGroup[j].Key.Value))
                        continue;

                    // Each group holds the intersection nodes of one main beam; each node carries
                    // an end and the members met at that end.
                    List<ParentIntersectionNode> intersections = mainBeamsIntersectionsGroup[j].ToList();

                    if (intersections.Count == 0)
                        continue;

                    int structuralElementIndex = -1;
                    if (structuralElementsIndex.TryGetValue(mainBeamsIntersectionsGroup[j].Key.Value, out structuralElementIndex))
                    {
                        if (results[structuralElementIndex] is not Curve curve)
                            continue;

                        for (int k = 0; k < intersections.Count; k++)
                        {
                            // The element id comes from the node, and the curve is the group
                            // beam's current result.
                            TrimExtendData trimExtendedData = new TrimExtendData(intersections[k].Id, results[structuralElementIndex], intersections[k].End, false, false);

                            List<TrimExtendData> allData = TrimExtendDataUtils.GetTrimExtendData(new List<IntersectionNode>(intersections[k].Children), structuralElementsIndex, results);

                            // Only the single closest member at this end is considered. If it is
                            // missing from structuralElementsIndex or is not a vertical curve,
                            // this end is left as it is.
                            TrimExtendData maxPerpData = TrimExtendDataUtils.GetClosestTrimExtendData(allData, trimExtendedData, geomDataDict);

                            if (maxPerpData != null)
                            {
                                int structuralChildIndex = -1;
                                if (!structuralElementsIndex.TryGetValue(maxPerpData.Id.Value, out structuralChildIndex))
                                    continue;

                                if (results[structuralChildIndex] is not Curve otherCurve || !otherCurve.IsVertical())
                                    continue;

                                // M_Colum for Root Beams should be extended in this case:
                                TrimExtendDataUtils.AdjustGeometryEnd(structuralElementsIndex, ref results, trimExtendedData, maxPerpData, geomDataDict, false);
                            }

                            trimExtendedData.Dispose();
                            TrimExtendDataUtils.DisposeAll(allData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins each listed beam end to its support. The three lists are read in parallel by
        /// position, so beamsToBeConnectedEnd and beamsSupport need at least as many entries as
        /// beamsToBeConnected, and both ids must be in structuralElementsIndex. Visited ends are
        /// skipped and each handled end is marked, so an entry such as beam 42 end 0 listed twice
        /// is connected at most once.
        /// </summary>
        private static void ConnectRoofBeams(
         ref List<Geometry> results,
         List<long> beamsToBeConnected, List<int> beamsToBeConnectedEnd, List<long> beamsSupport,
         Dictionary<long, int> structuralElementsIndex,
         ref Dictionary<long, List<int>> visitedElements,
         Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            for (int i = 0; i < beamsToBeConnected.Count; i++)
            {
                long elementId = beamsToBeConnected[i];
                int endIndex = beamsToBeConnectedEnd[i];

                if (Extensions.Contains(visitedElements, elementId, endIndex))
                {
                    continue;
                }

                long supportId = beamsSupport[i];
                int elementIndex = structuralElementsIndex[elementId];
                int supportIndex = structuralElementsIndex[supportId];

                // The beam and its support must both currently be curves; otherwise the end is
                // neither adjusted nor marked visited.
                if (results[supportIndex] is Curve mSupport && results[elementIndex] is Curve mCurve)
                {
                    TrimExtendData trimExtendedData = new TrimExtendData(new ElementId(elementId), mCurve, endIndex, false, false);
                    // The support carries end -1, the same value the other methods exclude from
                    // pairing as having no set end.
                    TrimExtendData mSupportTrimExtendedData = new TrimExtendData(new ElementId(supportId), mSupport, -1, false, false);

                    TrimExtendDataUtils.AdjustGeometryEnd(structuralElementsIndex, ref results, trimExtendedData, mSupportTrimExtendedData, geomDataDict);

                    // Marking the end before the next iteration lets later duplicates and other
                    // methods skip it.
                    Extensions.Add(visitedElements, elementId, endIndex);
                    trimExtendedData.Dispose();
                    mSupportTrimExtendedData.Dispose();
                }
            }
        }
    }
}
