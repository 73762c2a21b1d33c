/*
 * Fits straight roof lines to inclined roof planes made of rafters, and adjusts rafter pairs where
 * two planes meet. GetRoofExtremePoints fills a dictionary from plane index to a (lower point,
 * upper point) pair, taken from one rafter of each plane. ComputeRaftersPositions walks both ends
 * of every rafter and picks the best-angled pair of intersecting elements. When that pair is two
 * rafters on different planes, it builds a cutting line, has TrimExtendDataUtils adjust both
 * curves in results, and moves the matching point of each plane's line to the new rafter ends.
 * RecomputeRoofPlanes reads those lines and rebuilds each plane from its line and a purlin of the
 * same plane, writing the new plane into every element's plane list.
 */
using Autodesk.Revit.DB;
using Revit.GeometryConversion;
using Autodesk.DesignScript.Geometry;
using Revit.Elements;
using System;
using System.Linq;
using System.Collections.Generic;
using RevitExtensionsTeltaLia;
using DynamoUnits;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using AnalyticalAutomation.Utilities;
using Autodesk.Revit.UI;
using Element = Revit.Elements.Element;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Line = Autodesk.DesignScript.Geometry.Line;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Point = Autodesk.DesignScript.Geometry.Point;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    public static partial class AnalyticalAdjustment
    {
        #region Internal methods
        /// <summary>
        /// Recalculate the fundamental planes
        /// </summary>
        private static void RecomputeRoofPlanes(ref Dictionary<long, List<Tuple<int, Plane>>> inclinedRoofPlanes, List<Geometry> results,
            List<long> purlins, List<int> roofPlanesIds, Dictionary<long, int> structuralElementsIndex,
            Dictionary<int, Tuple<Point, Point>> roofsLines)
        {
            // C# forbids using a ref parameter inside a lambda, so the lambda below reads this
            // local instead. It points to the same dictionary, so callers see every change made
            // through the shared lists.
            Dictionary<long, List<Tuple<int, Plane>>> roofPlanes = inclinedRoofPlanes;
            foreach (int planeIdx in roofPlanesIds)
            {
                // A plane with no roof line keeps its old plane.
                if (roofsLines.ContainsKey(planeIdx))
                {
                    // Takes the first purlin whose plane list names this plane. FirstOrDefault on
                    // long gives 0 when no purlin matches, and the next check treats 0 as "no
                    // purlin". Every purlin id must be a key of the plane dictionary.
                    long purlinId = purlins.Where(x => roofPlanes[x].Count(y => y.Item1 == planeIdx) > 0).FirstOrDefault();
                    if (purlinId != 0)
                    {
                        int purlinIdx = -1;
                        // Skipped if the purlin has no index, or if its current geometry in
                        // results is not a curve.
                        if (structuralElementsIndex.TryGetValue(purlinId, out purlinIdx) && results[purlinIdx] is Curve purlin)
                        {
                            Point crtStart = roofsLines[planeIdx].Item1;
                            Point crtEnd = roofsLines[planeIdx].Item2;
                            // The roof line runs from the lower to the upper rafter point.
                            // GetRoofPlane combines it with the purlin curve, and a null result
                            // leaves the old plane in place.
                            Plane plane = GetRoofPlane(Line.ByStartPointEndPoint(crtStart, crtEnd), purlin);
                            if (plane != null)
                            {
                                Tuple<int, Plane> tuplePlane = new Tuple<int, Plane>(planeIdx, plane);
                                // Every element that lists this plane gets the new plane. The
                                // matching entries are copied into a new dictionary before the
                                // loop, and only list contents change, never the keys.
                                foreach (var item in inclinedRoofPlanes.Where(x => x.Value.Count(y => y.Item1 == planeIdx) > 0).ToDictionary(x => x.Key, y => y.Value))
                                {
                                    var list = inclinedRoofPlanes[item.Key];
                                    for (int i = 0; i < list.Count; i++)
                                    {
                                        // Only the first tuple with this index in each list is
                                        // replaced; later duplicates in the same list keep the old
                                        // plane.
                                        if (list[i].Item1 == planeIdx)
                                        {
                                            list[i] = tuplePlane;
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get roof planes extreme points
        /// </summary>
        private static void GetRoofExtremePoints(List<int> roofPlanesIds, HashSet<long> rafters,
            Dictionary<long, List<Tuple<int, Plane>>> inclinedRoofPlanes, Dictionary<long, int> structuralElementsIndex,
            List<Geometry> results, Dictionary<int, Tuple<Point, Point>> roofsLines)
        {
            // Builds one line per plane index. roofsLines.Add throws if an index repeats in
            // roofPlanesIds or already has a line, so these keys must be absent on entry.
            foreach (int planeIdx in roofPlanesIds)
            {
                // The rafters on this plane, sorted by id, so the fallback to the first rafter
                // below always picks the same one for the same input.
                List<long> raftersIds = rafters.Where(x => inclinedRoofPlanes[x].Count(y => y.Item1 == planeIdx) > 0).Order().ToList();
                if (raftersIds.Count > 0)
                {
                    // Both points stay at the origin if no rafter of the plane resolves to a
                    // curve.
                    Point end = Point.Origin();
                    Point start = Point.Origin();

                    for (int i = 0; i < raftersIds.Count; i++)
                    {
                        long raftersId = raftersIds[i];
                        int raftersIdx = -1;
                        if (structuralElementsIndex.TryGetValue(raftersId, out raftersIdx) && results[raftersIdx] is Curve rafter)
                        {
                            // A horizontal rafter wins at once: its points are used as stored and
                            // the search stops.
                            if (rafter.StartPoint.Z.AlmostEquals(rafter.EndPoint.Z, RevitShared.Tolerance))
                            {
                                start = rafter.StartPoint;
                                end = rafter.EndPoint;
                                break;
                            }
                            else if (i == 0)
                            {
                                // Without a horizontal rafter, only the lowest-id rafter is used,
                                // oriented so that start is its lower end. Example: a curve from
                                // (0,0,5) to (4,0,2) gives start (4,0,2) and end (0,0,5). If that
                                // rafter has no curve, later sloped rafters are ignored.
                                if (rafter.StartPoint.Z < rafter.EndPoint.Z)
                                {
                                    start = rafter.StartPoint;
                                    end = rafter.EndPoint;
                                }
                                else
                                {
                                    start = rafter.EndPoint;
                                    end = rafter.StartPoint;

                                }
                            }
                        }
                    }

                    // For sloped rafters the pair is (lower, upper). ComputeRaftersPositions
                    // relies on this order when it moves either point.
                    roofsLines.Add(planeIdx, new Tuple<Point, Point>(start, end));
                }
            }
        }

        /// <summary>
        /// Compute roof intersections and eventually adjust their position
        /// </summary>
        private static void ComputeRaftersPositions(
            List<Element> structuralElements,
            List<Geometry> geometry,
            HashSet<long> rafters,
            HashSet<long> raftersMainBeams,
            HashSet<long> purlins,
            HashSet<long> horizontalBracings,
            Dictionary<long, List<Tuple<int, Plane>>> inclinedRoofPlane,
            Dictionary<long, List<int>> visitedElements, 
            Dictionary<long, int> structuralElementsIndex,
            Dictionary<long, ElementGeometricalData> geomDataDict,
            List<Geometry> results,
            Dictionary<ElementId, BoundingBoxXYZ> framingBoundingBoxMap,
            Dictionary<ElementId, BoundingBoxXYZ> columnWallsBoundingBoxMap,
            List<IGrouping<ElementId, ParentIntersectionNode>> mainBeamsIntersectionsGroup,
            Dictionary<int, Tuple<Point, Point>> roofsRaftersStartEnd)
        {
            // Unordered pairs of plane indexes (smaller, larger) that were already joined, so each
            // pair of planes is cut at most once per call.
            HashSet<Tuple<int, int>> connectedRaftersRoofPlanes = new HashSet<Tuple<int, int>>();
            InflateOptions inflateOptions = new InflateOptions(InflateType.AllSides);
            // Records, for every rafter main beam and each end 0 and 1, whether that end was
            // already visited. A rafter looks up its own id here, so locationOrder is true only
            // for a rafter that is also in raftersMainBeams and whose end was visited.
            Dictionary<Tuple<long, int>, bool> orderedLocation = new Dictionary<Tuple<long, int>, bool>();
            foreach(long id in raftersMainBeams)
            {
                Tuple<long, int> tupleKey = new Tuple<long, int>(id, 0);
                bool value = visitedElements.ContainsKey(id) && visitedElements[id].Contains(0);
                orderedLocation.Add(tupleKey, value);
                
                tupleKey = new Tuple<long, int>(id, 1);
                value = visitedElements.ContainsKey(id) && visitedElements[id].Contains(1);
                orderedLocation.Add(tupleKey, value);
            }

            // For each of them find initial intersections (only 2 of them rafters and main beams)
            List<KeyValuePair<long, List<int>>> raftersElementsList = new List<KeyValuePair<long, List<int>>>();
            // Rafters are processed in id order, each with both ends 0 and 1.
            foreach (long rafter in rafters.Order().ToList())
            {
                raftersElementsList.Add(new KeyValuePair<long, List<int>>(rafter, new List<int>() { 0, 1 }));
            }

            for (int currentRafterItemsIdx = 0; currentRafterItemsIdx < raftersElementsList.Count; currentRafterItemsIdx++)
            {
                // Checked once per rafter; cancellation reaches the caller as
                // OperationCanceledException.
                if (RevitShared.IsOperationAborted())
                    throw new OperationCanceledException();

                int raftersIdx = -1;
                // Rafters without an index are skipped.
                if (structuralElementsIndex.TryGetValue(raftersElementsList[currentRafterItemsIdx].Key, out raftersIdx))
                {
                    for (int raftersFrameIdx = 0; raftersFrameIdx < raftersElementsList[currentRafterItemsIdx].Value.Count; raftersFrameIdx++)
                    {
                        Line protoPlane = null;
                        int currentRaftersFrameIdx = raftersFrameIdx;
                        bool locationOrder = orderedLocation.ContainsKey(new Tuple<long, int>(raftersElementsList[currentRafterItemsIdx].Key, currentRaftersFrameIdx))
                            && orderedLocation[new Tuple<long, int>(raftersElementsList[currentRafterItemsIdx].Key, currentRaftersFrameIdx)];
                        // Intersections are rebuilt for the rafter on every end pass, so geometry
                        // changed by an earlier adjustment is seen. The returned list is indexed
                        // by the end number below.
                        List<ParentIntersectionNode> intersectionNodesBefore = AdjustmentUtilities.BuildIntersections(
                            new List<Element>() { structuralElements[raftersIdx] },
                            framingBoundingBoxMap,
                            geometry,
                            structuralElementsIndex,
                            geomDataDict,
                            inflateOptions
                        );

                        if (intersectionNodesBefore.Count > 0)
                        {
                            // First find all elements in position (only main beams for now) in both sides of rafter
                            // Create a sorted list of these elements
                            TrimExtendData rafterData = new TrimExtendData(
                            new ElementId(raftersElementsList[currentRafterItemsIdx].Key),
                            results[raftersIdx],
                            currentRaftersFrameIdx
                            );
                            // Takes the children of the node for the current end and converts them
                            // to trim/extend data against the current results.
                            List<TrimExtendData> intersectionNodesData = TrimExtendDataUtils.GetTrimExtendData(new List<IntersectionNode>(intersectionNodesBefore[currentRaftersFrameIdx].Children), structuralElementsIndex, results);
                            // Purlins and horizontal bracings never take part in the pairing.
                            intersectionNodesData = intersectionNodesData.Where(x => !purlins.Contains(x.Id.Value) && !horizontalBracings.Contains(x.Id.Value)).ToList();
                            double tolerance = ElementGeometricalData.GetTolerance(structuralElements[raftersIdx].InternalElement, geomDataDict);
                            // Keeps only elements within the rafter's own tolerance.
                            List<TrimExtendData> allTrimExtendData = TrimExtendDataUtils.GetAllTrimExtendDataInTolerance(intersectionNodesData, rafterData, tolerance, geomDataDict);

                            List<TrimExtendData> orderedlocationList = new List<TrimExtendData>();
                            List<IntersectionNode> nodesList = new List<IntersectionNode>();
                            foreach (TrimExtendData ted in allTrimExtendData)
                            {
                                // Visited elements and other rafters go into the node list
                                // directly. The rest are handed to GetIntersectionNodes, which
                                // receives nodesList by ref and may add nodes for them.
                                if (visitedElements.ContainsKey(ted.Id.Value) || rafters.Contains(ted.Id.Value))
                                    nodesList.Add(new IntersectionNode(ted.Id, ted.End));
                                else
                                    orderedlocationList.Add(ted);
                            }

                            AdjustmentUtilities.GetIntersectionNodes(inflateOptions, columnWallsBoundingBoxMap, geometry, structuralElementsIndex,
                                mainBeamsIntersectionsGroup,
                                orderedlocationList, ref nodesList, geomDataDict, true);

                            // The rafter itself is added so it can form one side of a pair.
                            intersectionNodesData = TrimExtendDataUtils.GetTrimExtendData(nodesList, structuralElementsIndex, results);
                            intersectionNodesData.Add(rafterData);


                            // A candidate needs a known end, plus either an unvisited end or
                            // membership in the rafter main beams. Of all the pairs, the one with
                            // the largest Angle is taken, or null when there is no pair.
                            var pairs = intersectionNodesData.Where(x => x.End != -1 && (!visitedElements.Contains(x.Id.Value, x.End) || raftersMainBeams.Contains(x.Id.Value))).ToList().AsPairs().OrderByDescending(x => x.Angle).FirstOrDefault();

                            int idxPlane1 = -1;
                            int idxPlane2 = -1;
                            // Only a pair of two rafters is joined. Any other pair leaves
                            // protoPlane null, so nothing is adjusted for this end.
                            if (pairs != null && rafters?.Contains(pairs.Item1.Id.Value) == true && rafters?.Contains(pairs.Item2.Id.Value) == true)
                            {
                                if (inclinedRoofPlane.ContainsKey(pairs.Item1.Id.Value) && inclinedRoofPlane.ContainsKey(pairs.Item2.Id.Value))
                                {
                                    // Only the first plane listed for each rafter is used.
                                    idxPlane1 = inclinedRoofPlane[pairs.Item1.Id.Value].First().Item1; 
                                    idxPlane2 = inclinedRoofPlane[pairs.Item2.Id.Value].First().Item1;
                                    if (idxPlane1 != idxPlane2)
                                    {
                                        // A plane pair that was already joined skips this end. The
                                        // pair is recorded before the cutting line is built, so a
                                        // failed attempt below is not retried.
                                        if (connectedRaftersRoofPlanes.Contains(new Tuple<int, int>(Math.Min(idxPlane1, idxPlane2), Math.Max(idxPlane1, idxPlane2))))
                                            continue;
                                        else
                                            connectedRaftersRoofPlanes.Add(new Tuple<int, int>(Math.Min(idxPlane1, idxPlane2), Math.Max(idxPlane1, idxPlane2)));

                                        // Any geometry exception is swallowed, and protoPlane
                                        // keeps whatever it held when the exception was thrown.
                                        try
                                        {
                                            // With a visited ordered location, the cutting line
                                            // runs through the paired element's end point along a
                                            // purlin of the first plane.
                                            if (locationOrder)
                                            {
                                                int crtRaftersIdx = -1;
                                                if (structuralElementsIndex.TryGetValue(pairs.Item1.Id.Value, out crtRaftersIdx) && results[crtRaftersIdx] is Curve crtRafters)
                                                {
                                                    Point position = pairs.Item1.End == 0 ? crtRafters.StartPoint : crtRafters.EndPoint;

                                                    // If the plane has no purlin, this end is skipped. A
                                                    // purlin whose geometry is not a Line leaves
                                                    // protoPlane null.
                                                    long purlinId = purlins.Where(x => inclinedRoofPlane[x].Count(y => y.Item1 == idxPlane1) > 0).FirstOrDefault();
                                                    if (purlinId == 0)
                                                        continue;

                                                    int purlinIdx = -1;
                                                    if (structuralElementsIndex.TryGetValue(purlinId, out purlinIdx) && results[purlinIdx] is Line purlinLine)
                                                    {
                                                        protoPlane = Line.ByStartPointEndPoint(position, position.Add(purlinLine.Direction));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Otherwise the cutting line is where the two roof
                                                // planes intersect.
                                                protoPlane = inclinedRoofPlane[pairs.Item1.Id.Value].First().Item2.IntersectPlane(inclinedRoofPlane[pairs.Item2.Id.Value].First().Item2);

                                                // A horizontal intersection line is pulled onto the
                                                // horizontal plane through the rafter's end point,
                                                // so it sits at that end's height.
                                                if (protoPlane != null && protoPlane.IsHorizontal())
                                                {
                                                    int crtRaftersIdx = -1;
                                                    if (structuralElementsIndex.TryGetValue(pairs.Item1.Id.Value, out crtRaftersIdx) && results[crtRaftersIdx] is Curve crtRafters)
                                                    {
                                                        Plane zPlane = Plane.ByOriginNormal(pairs.Item1.End == 0 ? crtRafters.StartPoint : crtRafters.EndPoint, Vector.ZAxis());
                                                        // The round trip through the Revit type must give
                                                        // back a Line; any other curve makes the cast null,
                                                        // and nothing is adjusted.
                                                        protoPlane = protoPlane.PullOntoPlane(zPlane).ToRevitType().ToProtoType() as Line;
                                                    }
                                                }
                                            }

                                        }
                                        catch (Exception)
                                        {
                                        }

                                    }
                                }

                            }

                            if (protoPlane != null)
                            {
                                // Adjusts both curves of the pair in results and marks their ends
                                // in visitedElements.
                                TrimExtendDataUtils.AdjustTrimExtendDataPairGeometries(pairs, inflateOptions,
                                    structuralElements,
                                    structuralElementsIndex,
                                    ref results,
                                    ref visitedElements,
                                    geomDataDict,
                                    protoPlane,
                                    raftersMainBeams);

                                int idx1 = -1;
                                int idx2 = -1;
                                if (structuralElementsIndex.TryGetValue(pairs.Item1.Id.Value, out idx1)
                                    && structuralElementsIndex.TryGetValue(pairs.Item2.Id.Value, out idx2))
                                {
                                    Curve curve1 = results[idx1] as Curve;
                                    Curve curve2 = results[idx2] as Curve;

                                    // A curve counts as reversed when it slopes down from start to
                                    // end; a horizontal curve is never reversed.
                                    bool reversed1 = !curve1.StartPoint.Z.AlmostEquals(curve1.EndPoint.Z, RevitShared.Tolerance) && curve1.StartPoint.Z > curve1.EndPoint.Z;
                                    bool reversed2 = !curve2.StartPoint.Z.AlmostEquals(curve2.EndPoint.Z, RevitShared.Tolerance) && curve2.StartPoint.Z > curve2.EndPoint.Z;

                                    // The adjusted end of each rafter, read after the adjustment.
                                    Point st1 = pairs.Item1.End == 0 ? curve1.StartPoint : curve1.EndPoint;
                                    Point st2 = pairs.Item2.End == 0 ? curve2.StartPoint : curve2.EndPoint;

                                    // Both planes must already have a line, as
                                    // GetRoofExtremePoints adds; a missing key throws here.
                                    Tuple<Point, Point> tuple1 = roofsRaftersStartEnd[idxPlane1];
                                    Tuple<Point, Point> tuple2 = roofsRaftersStartEnd[idxPlane2];

                                    // If the adjusted end is the lower one (the start of a
                                    // non-reversed curve or the end of a reversed one), it
                                    // replaces the plane's lower point; otherwise it replaces the
                                    // upper point. Example: a curve from (0,0,2) to (4,0,5)
                                    // adjusted at End 1 is not reversed, so (4,0,5) becomes the
                                    // upper point.
                                    if ((!reversed1 && pairs.Item1.End == 0) || (reversed1 && pairs.Item1.End == 1))
                                        roofsRaftersStartEnd[idxPlane1] = new Tuple<Point, Point>(st1, tuple1.Item2);
                                    else
                                        roofsRaftersStartEnd[idxPlane1] = new Tuple<Point, Point>(tuple1.Item1, st1);

                                    // The same rule applies to the second rafter's plane.
                                    if ((!reversed2 && pairs.Item2.End == 0) || (reversed2 && pairs.Item2.End == 1))
                                        roofsRaftersStartEnd[idxPlane2] = new Tuple<Point, Point>(st2, tuple2.Item2);
                                    else
                                        roofsRaftersStartEnd[idxPlane2] = new Tuple<Point, Point>(tuple2.Item1, st2);

                                }
                                // The data built for this end is disposed only when an adjustment
                                // ran.
                                TrimExtendDataUtils.DisposeAll(intersectionNodesData);
                            }

                        }

                    }
                }
            }
        }
        #endregion
    }
}
