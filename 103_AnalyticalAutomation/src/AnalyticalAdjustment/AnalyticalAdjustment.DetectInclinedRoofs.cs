/*
 * Sorts straight, non-vertical structural framing beams into rafters, horizontal bracings and
 * purlins by grouping them into numbered inclined roof planes. Intersections between beams are
 * built first and visited from the beam with the most neighbours down. Each close pair of beams is
 * checked for angle and slope. Each pair with a horizontal member either starts a plane, joins an
 * existing one or is handed to TryToMergePlaneGroups. Planes with too few rafters are then
 * dropped, leftover bracing ends are attached to surviving planes, and
 * ConnectHorizBracingsAndPurlins produces the beam-end/support pairs that are returned with the
 * classification and the planes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using Dynamo.Graph.Nodes;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using AnalyticalAutomation.Utilities;
using BuiltInCategory = Autodesk.Revit.DB.BuiltInCategory;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    public static partial class AnalyticalAdjustment
    {
        /// <summary>
        /// The output port names listed here match the keys of every dictionary this method
        /// returns, so adding or renaming an output means changing the attribute and all three
        /// return sites together.
        /// </summary>
        [MultiReturn(new[] {
            "Rafters",
            "HorizontalBracings",
            "Purlins",
            "BeamsToBeConnected",
            "BeamsToBeConnectedEnd",
            "BeamsSupport",
            "BeamsFromRoof",
            "BeamsPlanesIds",
            "RoofPlanesIds",
            "RoofPlanes"

        })]
        [NodeName("Detect inclined roofs beams")]
        [NodeCategory("Align")]
        public static Dictionary<string, object> DetectInclinedRoofs(
            List<Revit.Elements.Element> structuralElements,
            List<Autodesk.DesignScript.Geometry.Geometry> geometry,
            List<ElementGeometricalData> geomData)
        {
            // Paired with TracingEnd just before the final return; the two early returns leave
            // without reaching it.
            DateTime start = RevitShared.TracingStart();
            Document.Application.PurgeReleasedAPIObjects();

            // Element id to geometrical data lookup, used for per-element tolerances and for the
            // plane membership checks.
            var elementIdElementGeomDataMap = geomData.AsDictionary();

            // Beam id to the list of (plane index, plane) entries it belongs to; a horizontal
            // member can collect several entries, one per slope it borders.
            var inclinedRoofPlanes = new Dictionary<long, List<Tuple<int, Plane>>>();
            // Filled at the end with the keys of inclinedRoofPlanes, index-aligned with
            // BeamsPlanesIds.
            var inclinedRoofPlaneIndices = new List<long>(); 
            var BeamsPlanesIds = new List<List<int>>();
            var RoofPlanesIds = new List<int>();
            var RoofPlanes = new List<Plane>();
            var horizontalBracings = new HashSet<long>();
            var purlins = new HashSet<long>();
            // Keyed by (beam id, end index), each value lists (other beam id, distance from that
            // end point to the other beam); only the first entry per other beam is kept.
            var horizontalBracingsIntersectingBeams = new Dictionary<Tuple<long, int>, List<Tuple<long, double>>>();
            var rafters = new HashSet<long>();
            // Filled through ref by ConnectHorizBracingsAndPurlins; key is (beam id, end), value
            // is the supporting beam id.
            var beamsToBreakPairs = new Dictionary<Tuple<long, int>, long>();
            var BeamsToBeConnected = new List<long>();
            var BeamsToBeConnectedEnd = new List<int>();
            var beamsSupport = new List<long>();
            // Plane index to its rafter tally; planes whose tally is not above 1 are discarded
            // after the main loop.
            var rafterCountPerRoofPlane = new Dictionary<int, int>();
            // Pairs are stored as (larger id, smaller id) so the same two beams met from either
            // side give one entry.
            var cornerIntersections = new HashSet<Tuple<long, long>>();

            // geometry is indexed with positions taken from structuralElements, so the two lists
            // must have the same length and order; otherwise empty collections are returned.
            if (structuralElements == null || geometry == null || geomData == null || structuralElements.Count != geometry.Count)
                return new Dictionary<string, object>() {
                    { "Rafters", rafters },
                    { "HorizontalBracings", horizontalBracings },
                    { "Purlins", purlins },
                    { "BeamsToBeConnected", BeamsToBeConnected },
                    { "BeamsToBeConnectedEnd", BeamsToBeConnectedEnd },
                    { "BeamsSupport", beamsSupport },
                    { "BeamsFromRoof", inclinedRoofPlaneIndices },
                    { "BeamsPlanesIds", BeamsPlanesIds },
                    { "RoofPlanesIds", RoofPlanesIds },
                    { "RoofPlanes", RoofPlanes }
                };

            // Reference plane for the slope limit: a candidate roof plane more than 35 degrees off
            // horizontal is rejected.
            Plane xyPlane = Plane.ByOriginNormal(Point.ByCoordinates(0, 0, 0), Vector.ZAxis());

            // Maps element id to its position, which is also the position of its geometry in the
            // geometry list.
            var structuralElementsIndex = structuralElements.GetElementsIndexMap();

           
            // Keeps only non-null elements whose category is structural framing.
            List<Revit.Elements.Element> inclinedRoof = structuralElements.Where(x => x != null
                    && x.InternalElement != null && 
                    (BuiltInCategory)x.InternalElement.Category.BuiltInCategory == BuiltInCategory.OST_StructuralFraming)
                .ToList();


            var roofBoundingBoxMap = AdjustmentUtilities.GetElementsBoundingBoxMap(
                new List<BuiltInCategory>() { BuiltInCategory.OST_StructuralFraming }, null);

            // Candidates must be in the index and have Line geometry that is not vertical; curved
            // framing never enters the analysis.
            var beams = inclinedRoof.Where(x => structuralElementsIndex.TryGetValue(x.InternalElement.Id.Value, out int idx)
                && geometry[idx] is Curve c && !c.IsVertical() && geometry[idx] is Line).ToList();


            // Nothing to classify, so the same empty result as the guard above is returned.
            if (beams.Count == 0)
                return new Dictionary<string, object>() {
                    { "Rafters", rafters },
                    { "HorizontalBracings", horizontalBracings },
                    { "Purlins", purlins },
                    { "BeamsToBeConnected", BeamsToBeConnected },
                    { "BeamsToBeConnectedEnd", BeamsToBeConnectedEnd },
                    { "BeamsSupport", beamsSupport },
                    { "BeamsFromRoof", inclinedRoofPlaneIndices },
                    { "BeamsPlanesIds", BeamsPlanesIds },
                    { "RoofPlanesIds", RoofPlanesIds },
                    { "RoofPlanes", RoofPlanes }
                };


            var inflateOptions = new InflateOptions(InflateType.AllSides);
            int planeCounter = 0;
            
            // Sorting by child count puts the most connected beams first; this decides which beams
            // create planes first and so the order of plane indices.
            var parentIntersections = AdjustmentUtilities.BuildIntersections(
                beams,
                roofBoundingBoxMap,
                geometry,
                structuralElementsIndex,
                elementIdElementGeomDataMap, inflateOptions)
                .OrderByDescending(x => x.Children.Count).ToList();

            for (int i = 0; i < parentIntersections.Count; i++)
            {
                // Ids missing from the index cannot be mapped to geometry and are skipped.
                if (!structuralElementsIndex.TryGetValue(parentIntersections[i].Id.Value, out int ee))
                    continue;

                if (geometry[ee] == null)
                    continue;

                Line thisBeam = geometry[ee] as Line;
                if (thisBeam == null || thisBeam.IsVertical())
                    continue;

                                // A horizontal beam takes the purlin/bracing role in each pair;
                                // otherwise this beam is the sloped member.
                                bool isThisBeamHorizBracing = thisBeam.IsHorizontal();

                // Wraps this beam with the end reported by its intersection node; disposed at the
                // bottom of the loop.
                TrimExtendData thisBeamData = new(
                         parentIntersections[i].Id, geometry[ee], parentIntersections[i].End, false, false
                     );

                // Trim/extend data for every neighbour, before the tolerance filter.
                var allIntersections = parentIntersections[i].Children.GetTrimExtendData(structuralElementsIndex, geometry);

                // tolerance is dynamic based on element length for horizontal bracings and gets element tolerance for beams
                var tolerance = isThisBeamHorizBracing ?
                    thisBeam.Length / 5 : 
                    ElementGeometricalData.GetTolerance(structuralElements[ee].InternalElement, elementIdElementGeomDataMap);

                // Only neighbours within tolerance of this beam are kept; e.g. a 10 m horizontal
                // beam gives a 2 m tolerance.
                var closeIntersections = allIntersections.GetAllTrimExtendDataInTolerance(thisBeamData, tolerance, elementIdElementGeomDataMap);

                // No close neighbours means this beam contributes nothing here.
                if (closeIntersections.Count == 0)
                    continue;

                // Rebuilds nodes from the close neighbours only so the trim/extend data below
                // covers just those.
                var newNodes = new List<IntersectionNode>();
                foreach (var intersection in closeIntersections)
                {
                    newNodes.Add(new IntersectionNode(intersection.Id, intersection.End));
                }

                allIntersections = newNodes.GetTrimExtendData(structuralElementsIndex, geometry);

                Line bestPair1 = null;
                Line bestPair2 = null;

                TrimExtendData slopedBeamTrimExtendData = null;
                TrimExtendData purlinOrHorizBracingTrimExtendData = null;

                // Each close neighbour forms one pair with this beam; roles are assigned so
                // bestPair1 is the sloped member and bestPair2 the horizontal or second member.
                foreach (var pair in allIntersections)
                {
                    if (!structuralElementsIndex.TryGetValue(pair.Id.Value, out int ff))
                        continue;
                    if (geometry[ff] == null)
                        continue;
                    Line secondBeam = geometry[ff] as Line;
                    if (secondBeam == null || secondBeam.IsVertical())
                        continue;

                    if (isThisBeamHorizBracing)
                    {
                        bestPair2 = thisBeam;
                        purlinOrHorizBracingTrimExtendData = thisBeamData;

                        slopedBeamTrimExtendData = pair;
                        bestPair1 = secondBeam;

                        // When this beam is horizontal, a horizontal neighbour gives two
                        // horizontal members and no sloped one, so the pair is skipped.
                        if (bestPair1.IsHorizontal())
                            continue;
                    }
                    else
                    {
                        bestPair1 = thisBeam;
                        slopedBeamTrimExtendData = thisBeamData;

                        bestPair2 = secondBeam;
                        purlinOrHorizBracingTrimExtendData = pair;
                    }

                    // The pair's Angle decides corner detection and rafter/bracing classification
                    // below.
                    var pairAngle = new TrimExtendDataPair(slopedBeamTrimExtendData, purlinOrHorizBracingTrimExtendData);

                    // Angles above 165 are treated as nearly collinear and skipped; those between
                    // 165 and 175 (e.g. 170) are also recorded as a corner pair, while 178 is only
                    // skipped.
                    if (pairAngle.Angle > 165)
                    {
                        if (pairAngle.Angle < 175)
                        {
                            cornerIntersections.Add(new Tuple<long, long>(
                                Math.Max(slopedBeamTrimExtendData.Id.Value,
                                         purlinOrHorizBracingTrimExtendData.Id.Value),
                                Math.Min(slopedBeamTrimExtendData.Id.Value,
                                         purlinOrHorizBracingTrimExtendData.Id.Value)));
                        }
                        continue;
                    }

                    // Stays null when the second member is not horizontal, in which case only the
                    // end distances below are recorded.
                    Plane roofPlane = null;
                    if (bestPair2.IsHorizontal())
                    {
                        roofPlane = GetRoofPlane(bestPair1, bestPair2);
                        // The plane is rejected if it cannot be built, tilts more than 35 degrees
                        // from XY, or the horizontal member is not found to be part of it.
                        if (roofPlane == null || roofPlane.GetAngleBetweenPlane(xyPlane) > 35 ||
                            !IsBeamPartOfRoofPlane(purlinOrHorizBracingTrimExtendData.Id.Value, bestPair2, roofPlane, elementIdElementGeomDataMap))
                            continue;
                    }

                    // An End of -1 means no particular end is involved, so no end distance is
                    // recorded for that beam.
                    if(purlinOrHorizBracingTrimExtendData.End != -1)
                    {
                        var key1 = new Tuple<long, int>(purlinOrHorizBracingTrimExtendData.Id.Value, purlinOrHorizBracingTrimExtendData.End);
                        if (!horizontalBracingsIntersectingBeams.ContainsKey(key1))
                        {
                            // Distance from the horizontal member's given end point to the sloped
                            // beam.
                            var minDist = bestPair2.GetDefaultPoint(purlinOrHorizBracingTrimExtendData.End).DistanceTo(bestPair1);
                            horizontalBracingsIntersectingBeams.Add(key1,
                                new List<Tuple<long, double>>() { new Tuple<long, double>(slopedBeamTrimExtendData.Id.Value, minDist) });
                        }
                        else
                        {
                            var values = horizontalBracingsIntersectingBeams[key1];
                            // Only the first distance per (end, sloped beam) is kept; repeated
                            // pairs are ignored.
                            if (values.Where(x => x.Item1 == slopedBeamTrimExtendData.Id.Value).Count() == 0)
                            {
                                var minDist = bestPair2.GetDefaultPoint(purlinOrHorizBracingTrimExtendData.End).DistanceTo(bestPair1);
                                values.Add(new Tuple<long, double>(
                                    slopedBeamTrimExtendData.Id.Value,
                                    minDist));
                                horizontalBracingsIntersectingBeams[key1] = values;
                            }
                        }
                    }

                    if (slopedBeamTrimExtendData.End != -1)
                    {
                        // The sloped beam's end is recorded only when the partner is not
                        // horizontal or has no end itself; when both ends meet a horizontal
                        // member, only the horizontal side's end is stored.
                        if(!bestPair2.IsHorizontal() || purlinOrHorizBracingTrimExtendData.End == -1)
                        {
                            var key2 = new Tuple<long, int>(slopedBeamTrimExtendData.Id.Value, slopedBeamTrimExtendData.End);
                            if (!horizontalBracingsIntersectingBeams.ContainsKey(key2))
                            {
                                // Distance from the sloped beam's given end point to the partner
                                // beam.
                                var minDist2 = bestPair1.GetDefaultPoint(slopedBeamTrimExtendData.End).DistanceTo(bestPair2);
                                horizontalBracingsIntersectingBeams.Add(key2,
                                    new List<Tuple<long, double>>() { new Tuple<long, double>(
                                        purlinOrHorizBracingTrimExtendData.Id.Value, minDist2) });
                            }
                            else
                            {
                                var values = horizontalBracingsIntersectingBeams[key2];
                                if (values.Where(x => x.Item1 == purlinOrHorizBracingTrimExtendData.Id.Value).Count() == 0)
                                {
                                    var minDist2 = bestPair1.GetDefaultPoint(slopedBeamTrimExtendData.End).DistanceTo(bestPair2);
                                    values.Add(new Tuple<long, double>(
                                        purlinOrHorizBracingTrimExtendData.Id.Value, minDist2));
                                    horizontalBracingsIntersectingBeams[key2] = values;
                                }
                            }
                        }
                    }


                    // Plane grouping happens only for pairs with a horizontal member, where
                    // roofPlane was built and checked above.
                    if (bestPair2.IsHorizontal())
                    {
                        // Stays true only in the two branches that also set roofPlaneIdx, so
                        // TryToMergePlaneGroups always receives a real plane index.
                        bool newRoofPlane = true;
                        int roofPlaneIdx = -1;

                        // A sloped beam within 80 to 100 degrees of the horizontal member is a
                        // rafter; e.g. 90 gives a rafter and 45 gives a bracing. A beam can land
                        // in both sets across different pairs.
                        if (pairAngle.Angle < 80 || pairAngle.Angle > 100)
                        {
                            // horiz bracing
                            if (!horizontalBracings.Contains(slopedBeamTrimExtendData.Id.Value))
                                horizontalBracings.Add(slopedBeamTrimExtendData.Id.Value);
                        }
                        else
                        {
                            // rafter
                            if (!rafters.Contains(slopedBeamTrimExtendData.Id.Value))
                                rafters.Add(slopedBeamTrimExtendData.Id.Value);
                        }

                        // Four cases follow, by which of the two beams already have a plane.
                        if (!inclinedRoofPlanes.ContainsKey(slopedBeamTrimExtendData.Id.Value))
                        {
                            // Neither beam has a plane: both share a new one, whose tally starts
                            // at 1 unless the sloped beam is a bracing.
                            if (!inclinedRoofPlanes.ContainsKey(purlinOrHorizBracingTrimExtendData.Id.Value))
                            {
                                var item = new Tuple<int, Plane>(planeCounter, roofPlane);
                                inclinedRoofPlanes[slopedBeamTrimExtendData.Id.Value] = new List<Tuple<int, Plane>>() { item };
                                inclinedRoofPlanes[purlinOrHorizBracingTrimExtendData.Id.Value] = new List<Tuple<int, Plane>>() { item };
                                rafterCountPerRoofPlane[planeCounter] = 0;
                                if (!horizontalBracings.Contains(slopedBeamTrimExtendData.Id.Value))
                                    rafterCountPerRoofPlane[planeCounter] = 1;
                                planeCounter++;
                                newRoofPlane = false;
                            }
                            else
                            {
                                // Looks for an entry of the horizontal member that matches
                                // roofPlane; null means none matches.
                                var p = IsBeamPartOfRoofPlane(purlinOrHorizBracingTrimExtendData.Id.Value, roofPlane, inclinedRoofPlanes);
                                if (p == null)
                                {
                                    // No match: a new plane is created and appended to the
                                    // horizontal member, which then borders two slopes.
                                    var item = new Tuple<int, Plane>(planeCounter, roofPlane);
                                    inclinedRoofPlanes[slopedBeamTrimExtendData.Id.Value] = new List<Tuple<int, Plane>>() { item };
                                    inclinedRoofPlanes[purlinOrHorizBracingTrimExtendData.Id.Value].Add(item);
                                    rafterCountPerRoofPlane[planeCounter] = 0;
                                    if (!horizontalBracings.Contains(slopedBeamTrimExtendData.Id.Value))
                                        rafterCountPerRoofPlane[planeCounter] = 1;
                                    planeCounter++;
                                    newRoofPlane = false;
                                }
                                else
                                {
                                    // A matching bracing simply joins the existing plane.
                                    if (horizontalBracings.Contains(slopedBeamTrimExtendData.Id.Value))
                                    {
                                        inclinedRoofPlanes[slopedBeamTrimExtendData.Id.Value] = new List<Tuple<int, Plane>>() { p };
                                        newRoofPlane = false;
                                    }
                                    else
                                    {
                                        // A matching rafter gets its own new plane, and the
                                        // existing index is passed on for merging.
                                        var item = new Tuple<int, Plane>(planeCounter, roofPlane);
                                        inclinedRoofPlanes[slopedBeamTrimExtendData.Id.Value] = new List<Tuple<int, Plane>>() { item };
                                        rafterCountPerRoofPlane[planeCounter] = 1;
                                        planeCounter++;
                                        roofPlaneIdx = p.Item1;
                                    }
                                }
                            }
                        }
                        else if (!inclinedRoofPlanes.ContainsKey(purlinOrHorizBracingTrimExtendData.Id.Value))
                        {
                            // The sloped beam has a plane but the horizontal one does not; the
                            // horizontal member adopts the sloped beam's matching plane, or the
                            // pair is dropped when none matches.
                            var s = IsBeamPartOfRoofPlane(slopedBeamTrimExtendData.Id.Value, roofPlane, inclinedRoofPlanes);
                            if (s == null)
                                continue;
                            inclinedRoofPlanes[purlinOrHorizBracingTrimExtendData.Id.Value] = new List<Tuple<int, Plane>>() { s };
                            newRoofPlane = false;
                        }
                        else
                        {
                            // Both beams have planes; the sloped beam's plane must match roofPlane
                            // or the pair is dropped.
                            var sp = IsBeamPartOfRoofPlane(slopedBeamTrimExtendData.Id.Value, roofPlane, inclinedRoofPlanes);
                            if (sp == null)
                                continue;
                            var psp = IsBeamPartOfRoofPlane(purlinOrHorizBracingTrimExtendData.Id.Value, roofPlane, inclinedRoofPlanes);
                            if (psp == null)
                            {
                                // The horizontal member gains the sloped beam's plane; if it
                                // already matches, its index goes to merging instead.
                                inclinedRoofPlanes[purlinOrHorizBracingTrimExtendData.Id.Value].Add(sp);
                                newRoofPlane = false;
                            }
                            else
                            {
                                roofPlaneIdx = psp.Item1;
                            }
                        }

                        // Merging updates the tallies and plane map through ref, so later pairs
                        // see the merged groups.
                        if(newRoofPlane)
                            TryToMergePlaneGroups(slopedBeamTrimExtendData, purlinOrHorizBracingTrimExtendData, roofPlaneIdx, geometry, structuralElementsIndex,
                                horizontalBracings, ref rafterCountPerRoofPlane, ref inclinedRoofPlanes, elementIdElementGeomDataMap);
                    }
                }
                // Releases the geometry wrappers built for this beam before the next one.
                thisBeamData.Dispose();
                allIntersections.DisposeAll();
            }

            // A corner pair of two rafters in the same first plane removes both from the map and
            // takes 2 off that plane's tally; e.g. a tally of 3 drops to 1 and the plane is then
            // discarded below.
            foreach (Tuple<long, long> e in cornerIntersections)
            {
                if (rafters.Contains(e.Item1) && rafters.Contains(e.Item2)
                    && inclinedRoofPlanes.ContainsKey(e.Item1)
                    && inclinedRoofPlanes.ContainsKey(e.Item2) &&
                    inclinedRoofPlanes[e.Item1][0].Item1 == inclinedRoofPlanes[e.Item2][0].Item1)
                {
                    var roofPlaneIdx = inclinedRoofPlanes[e.Item1][0].Item1;
                    inclinedRoofPlanes.Remove(e.Item1);
                    inclinedRoofPlanes.Remove(e.Item2);
                    // dirt hack
                    rafterCountPerRoofPlane[roofPlaneIdx] -= 2;
                }
            }

            // Keeps beams with at least one plane whose tally exceeds 1.
            inclinedRoofPlanes = inclinedRoofPlanes.Where(x => x.Value.Count(y => rafterCountPerRoofPlane[y.Item1] > 1) > 0)
                .ToDictionary(x => x.Key, y => y.Value);
            // Then drops the weak tallies and, next, strips plane entries whose index no longer
            // has a tally.
            rafterCountPerRoofPlane = rafterCountPerRoofPlane.Where(x => x.Value > 1).ToDictionary(x => x.Key, y => y.Value);
            inclinedRoofPlanes = inclinedRoofPlanes.ToDictionary(x => x.Key, y => y.Value.Where(z => rafterCountPerRoofPlane.ContainsKey(z.Item1)).ToList());

            // Rafter ends are removed; what remains are ends of the other members.
            horizontalBracingsIntersectingBeams = horizontalBracingsIntersectingBeams
                .Where(x => !rafters.Contains(x.Key.Item1))
                .ToDictionary(x => x.Key, y => y.Value);


            // Beam ends not yet in any plane are attached to the plane of a sloped partner when a
            // plane built from this beam and a horizontal beam of that group contains the partner.
            foreach (var e in horizontalBracingsIntersectingBeams)
            {
                // Already in a plane, including a second end of a beam attached earlier in this
                // loop.
                if (inclinedRoofPlanes.ContainsKey(e.Key.Item1))
                    continue;
                if (!structuralElementsIndex.TryGetValue(e.Key.Item1, out int pp))
                    continue;
                if (!(geometry[pp] is Line horizBrace))
                    continue;

                foreach (var pair in e.Value.Where(x => inclinedRoofPlanes.ContainsKey(x.Item1)).ToList())
                {
                    // Only the partner's first plane entry is used.
                    int roofPlaneIdx = inclinedRoofPlanes[pair.Item1].First().Item1;

                    var beamsWithSamePlaneIdx = inclinedRoofPlanes.Where(x => x.Value.Count(y => y.Item1 == roofPlaneIdx) > 0)
                        .Select(z => z.Key).ToList();
                    // Built from this beam and the first horizontal beam found in the partner's
                    // plane group; stays null if the group has none.
                    Plane horizBracePlane = null;
                    foreach (var loclBeam in beamsWithSamePlaneIdx)
                    {
                        if (!structuralElementsIndex.TryGetValue(loclBeam, out int hp))
                            continue;
                        
                        if (!(geometry[hp] is Line locBeamLine) || !locBeamLine.IsHorizontal())
                            continue;

                        horizBracePlane = GetRoofPlane(horizBrace, locBeamLine);
                        break;
                    }

                    if (horizBracePlane == null)
                        continue;

                    var roofPlanePair = IsBeamPartOfRoofPlane(pair.Item1, horizBracePlane, inclinedRoofPlanes);
                    if (roofPlanePair == null)
                        continue;
                    inclinedRoofPlanes.Add(e.Key.Item1, new List<Tuple<int, Plane>>() { roofPlanePair });

                    // The first successful attachment ends the search; a non-horizontal beam
                    // attached this way is also counted as a horizontal bracing.
                    if (horizBrace.IsHorizontal())
                        break;

                    horizontalBracings.Add(e.Key.Item1);
                    break;
                }
            }

            // From here only beams in a surviving plane take part in connections and
            // classification.
            horizontalBracingsIntersectingBeams = horizontalBracingsIntersectingBeams
                .Where(x => inclinedRoofPlanes.ContainsKey(x.Key.Item1))
                .ToDictionary(x => x.Key, y => y.Value);
            rafters = rafters.Where(x => inclinedRoofPlanes.ContainsKey(x)).ToHashSet();
            horizontalBracings = horizontalBracings.Where(x => inclinedRoofPlanes.ContainsKey(x)).ToHashSet();

            foreach (var e in horizontalBracingsIntersectingBeams)
            {
                // Each remaining end is passed with the plane map and bracing set; results
                // accumulate in beamsToBreakPairs.
                ConnectHorizBracingsAndPurlins(e.Key.Item1, structuralElementsIndex, horizontalBracingsIntersectingBeams,
                    horizontalBracings, inclinedRoofPlanes, ref beamsToBreakPairs);
            }

            // The three output lists are index-aligned: beam, its end, and its supporting beam.
            foreach (var beamToBreak in beamsToBreakPairs)
            {
                BeamsToBeConnected.Add(beamToBreak.Key.Item1);
                BeamsToBeConnectedEnd.Add(beamToBreak.Key.Item2);
                beamsSupport.Add(beamToBreak.Value);
            }

            // BeamsFromRoof and BeamsPlanesIds are index-aligned: each beam with the plane indices
            // it belongs to.
            foreach (var pair in inclinedRoofPlanes)
            {
                inclinedRoofPlaneIndices.Add(pair.Key);
                var roofPlanes = pair.Value.Select(x => x.Item1).ToList();
                BeamsPlanesIds.Add(roofPlanes);
            }

            // RoofPlanesIds and RoofPlanes are index-aligned; the plane object is taken from the
            // first beam holding that index.
            foreach (var prPair in rafterCountPerRoofPlane.Keys)
            {
                Plane rp = inclinedRoofPlanes
                    .Where(x => x.Value.Count(y => y.Item1 == prPair) > 0)
                    .First().Value.Where(z => z.Item1 == prPair).First().Item2;
                RoofPlanesIds.Add(prPair);
                RoofPlanes.Add(rp);
            }

            // Purlins are beams with a connected end that are not horizontal bracings.
            purlins = beamsToBreakPairs.Keys.Select(key => key.Item1).Where(x => !horizontalBracings.Contains(x)).ToHashSet();

            // The reference plane is no longer needed once all slope checks are done.
            xyPlane.Dispose();

            // Released geometry objects are purged again before tracing ends.
            Document.Application.PurgeReleasedAPIObjects();
            RevitShared.TracingEnd(start);

            return new Dictionary<string, object>() {
                { "Rafters", rafters },
                { "HorizontalBracings", horizontalBracings },
                { "Purlins", purlins },
                { "BeamsToBeConnected", BeamsToBeConnected },
                { "BeamsToBeConnectedEnd", BeamsToBeConnectedEnd },
                { "BeamsSupport", beamsSupport },
                { "BeamsFromRoof", inclinedRoofPlaneIndices },
                { "BeamsPlanesIds", BeamsPlanesIds },
                { "RoofPlanesIds", RoofPlanesIds },
                { "RoofPlanes", RoofPlanes }
            };
        }
    }
}
