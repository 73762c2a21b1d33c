/*
 * Groups roof members of an analytical model into inclined roof planes, merges nearly parallel
 * plane groups and links purlin ends to roof members. Plane membership is shared state:
 * inclinedRoofPlanes maps an element id to its (plane index, plane) tuples.
 * structuralElementsIndex turns an id into a position in results, where that element's geometry
 * sits. GetRoofPlane builds a plane from a rafter and a horizontal purlin, and
 * RoofPlanesCanBeMerged is the angle test used for all merging and matching. TryToMergePlaneGroups
 * rewrites plane indices in place and rebuilds planesRafterCount, and
 * ConnectHorizBracingsAndPurlins then adds connections to roofConnections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using AnalyticalAutomation.Utilities;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Plane = Autodesk.DesignScript.Geometry.Plane;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    public static partial class AnalyticalAdjustment
    {
        private static void TryToMergePlaneGroups(TrimExtendData slopedBeamTrimExtendData, TrimExtendData purlinTrimExtendData, int purlinPlaneIdx, 
            List<Geometry> results, Dictionary<long, int> structuralElementsIndex, HashSet<long> horizBracings,
            ref Dictionary<int, int> planesRafterCount, 
            ref Dictionary<long, List<Tuple<int, Plane>>> inclinedRoofPlanes, Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            // Both members must already belong to a roof plane; otherwise there is nothing to
            // merge.
            if (!inclinedRoofPlanes.ContainsKey(purlinTrimExtendData.Id.Value))
                return;

            if (!inclinedRoofPlanes.ContainsKey(slopedBeamTrimExtendData.Id.Value))
                return;

            //get sloped beam
            var sloBeamIdx = structuralElementsIndex[slopedBeamTrimExtendData.Id.Value];
            if (!(results[sloBeamIdx] is Curve crvToTrim))
                return;

            //get purlin
            var purlinIdx = structuralElementsIndex[purlinTrimExtendData.Id.Value];
            if (!(results[purlinIdx] is Curve crvTrimmer))
                return;

            bool isSloBeamBracing = horizBracings.Contains(slopedBeamTrimExtendData.Id.Value);

            var slopedBeamPlaneIdxTupl = inclinedRoofPlanes[slopedBeamTrimExtendData.Id.Value].First();
            var slopedBeamPlane = slopedBeamPlaneIdxTupl.Item2;

            // First throws if the purlin has no tuple with purlinPlaneIdx, so callers must pass an
            // index taken from the purlin's own plane list.
            var purlinPlaneIdxTupl = inclinedRoofPlanes[purlinTrimExtendData.Id.Value].Where(x => x.Item1 == purlinPlaneIdx).First();
            var purlinPlane = purlinPlaneIdxTupl.Item2;

            var slopedBeamPlaneIdx = slopedBeamPlaneIdxTupl.Item1;

            if (slopedBeamPlaneIdx == purlinPlaneIdx)
                return; //same plane so do nothing

            // Groups are merged only when the two planes pass the same angle test used everywhere
            // else in this class.
            if(!RoofPlanesCanBeMerged(slopedBeamPlane, purlinPlane))
                return;

            // Both counts restart at zero and are rebuilt by the loop below; the replacement index
            // is always one of these two keys, so the increment later never meets a missing key.
            planesRafterCount[slopedBeamPlaneIdx] = 0;
            planesRafterCount[purlinPlaneIdx] = 0;

            Tuple<int, Plane> replacementPlaneIdxTuple = purlinPlaneIdxTupl;
            // When the sloped beam is a bracing, the purlin's plane becomes the target. Otherwise
            // the target is the plane of the first non-bracing, non-horizontal member of either
            // group, in dictionary order, and First throws if there is none.
            if (!isSloBeamBracing)
            {
                //get another sloped beam that is attached to sloped beam or purlin and is not a bracing and is not horizontal
                var otherSlopedBeamId = inclinedRoofPlanes.Where(x => {
                    //get beam
                    var otherSloBeamIdx = structuralElementsIndex[x.Key];
                    var otherCrv = results[otherSloBeamIdx] as Curve;

                    if (x.Value.First().Item1 == slopedBeamPlaneIdx || 
                        x.Value.First().Item1 == purlinPlaneIdx)
                    {
                        if(otherCrv != null && !otherCrv.IsHorizontal())
                            return !horizBracings.Contains(x.Key);
                    }

                    return false; }).Select(x => x.Key).First();

                replacementPlaneIdxTuple = inclinedRoofPlanes[otherSlopedBeamId].First();
            }

            // ToDictionary copies only the dictionary; the plane lists are the same list objects,
            // so assigning item.Value[i] below changes inclinedRoofPlanes directly.
            foreach (var item in inclinedRoofPlanes.Where(x => x.Value.Count(y => y.Item1 == slopedBeamPlaneIdx || y.Item1 == purlinPlaneIdx) > 0).
                ToDictionary(x => x.Key, y => y.Value))
            {
                //get element idx
                var elemIdx = structuralElementsIndex[item.Key];
                //get element
                var crv = results[elemIdx] as Curve;
                if (crv == null)
                    continue;
                //update planeId using replacement
                //for other beams, if plane is same as cur beam see if plane can be merged
                var replacementIdx = -1;
                // Only the first tuple that belongs to either group is handled for each member. A
                // tuple that fails the angle test against the target keeps its old index, and that
                // index is the one counted.
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i].Item1 == slopedBeamPlaneIdx || item.Value[i].Item1 == purlinPlaneIdx)
                    {
                        replacementIdx = item.Value[i].Item1;
                        if (replacementIdx == replacementPlaneIdxTuple.Item1)
                            break; //same plane do nothing
                        if (!RoofPlanesCanBeMerged(replacementPlaneIdxTuple.Item2, item.Value[i].Item2))
                            break;
                        item.Value[i] = replacementPlaneIdxTuple;
                        replacementIdx = replacementPlaneIdxTuple.Item1;
                        break;
                    }
                }

                // Only non-bracing, non-horizontal members count as rafters of a plane; purlins
                // and bracings are regrouped but not counted.
                if (!horizBracings.Contains(item.Key) && !crv.IsHorizontal())
                    planesRafterCount[replacementIdx]++;

            }

            return;

        }

        private static bool RoofPlanesCanBeMerged(Plane plane1, Plane plane2)
        {
            if (plane1 == null || plane2 == null)
                return false;
            // The threshold is 1.0 in whatever unit GetAngleBetweenPlane returns; a null plane is
            // never mergeable.
            if (plane1.GetAngleBetweenPlane(plane2) < 1.0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the first of the beam's plane tuples that is nearly parallel to planeToCheck, or
        /// null when the plane is null, the beam has no planes or none match.
        /// </summary>
        private static Tuple<int, Plane> IsBeamPartOfRoofPlane(long beamFromPlaneId, Plane planeToCheck,
            Dictionary<long, List<Tuple<int, Plane>>> inclinedRoofPlanes)
        {
            if (planeToCheck == null)
                return null;

            if (!inclinedRoofPlanes.ContainsKey(beamFromPlaneId))
                return null;

            var planes = inclinedRoofPlanes[beamFromPlaneId];

            foreach (var item in planes)
            {
                if (RoofPlanesCanBeMerged(item.Item2, planeToCheck))
                    return item;
            }

            return null;
        }

        private static bool IsBeamPartOfRoofPlane(long beamId, Curve curveToCheck, Plane roofPlane,
            Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            var elem = RevitShared.Document.GetElement(new ElementId(beamId));
            // The allowed distance is twice the element's geometric tolerance. For example, a
            // tolerance of 0.01 lets each end lie up to 0.02 from the plane.
            var tolerance = 2.0 * ElementGeometricalData.GetTolerance(elem, geomDataDict);

            // Both end points must lie near the plane; the curve's middle is not checked.
            if (MathComparisonUtils.IsLessThanOrAlmostEqual(
                    curveToCheck.StartPoint.DistanceTo(roofPlane), tolerance) &&
                MathComparisonUtils.IsLessThanOrAlmostEqual(
                    curveToCheck.EndPoint.DistanceTo(roofPlane), tolerance))
            {
                return true;
            }

            return false;
        }

        private static Plane GetRoofPlane(Curve rafter, Curve purlin)
        {
            if (rafter == null || purlin == null)
                return null;

            // A purlin that is not horizontal gives no plane, so every roof plane built here
            // contains a horizontal direction.
            if (!purlin.IsHorizontal())
                return null;

            Plane plane;
            try
            {
                var vec = Vector.ByTwoPoints(purlin.StartPoint, purlin.EndPoint);

                // The third point is the rafter start moved along the purlin. For a rafter from
                // (0,0,0) to (0,5,3) and a purlin along x of length 4 it is (4,0,0), so the plane
                // holds the rafter and the x axis.
                var rafterEnd = rafter.StartPoint.Add(vec);

                plane = Plane.ByThreePoints(rafter.StartPoint, rafter.EndPoint, rafterEnd);
            }
            catch
            {
                // A rafter parallel to the purlin gives three collinear points; the exception from
                // Plane.ByThreePoints is turned into a null result.
                return null;
            }          

            return plane;
        }

        private static void ConnectHorizBracingsAndPurlins(long beamIdToConnect,
            Dictionary<long, int> structuralElementsIndex, Dictionary<Tuple<long, int>, List<Tuple<long, double>>> beamsWithSupportsConnections,
            HashSet<long> horizBracings, Dictionary<long, List<Tuple<int, Plane>>> inclinedRoofPlanes,
            ref Dictionary<Tuple<long, int>, long> roofConnections)
        {

            var purlin = structuralElementsIndex[beamIdToConnect];

            // Item2 selects the member end: 0 for one end, 1 for the other, the same keys used in
            // beamsWithSupportsConnections and roofConnections.
            var purlinTuple1 = new Tuple<long, int>(beamIdToConnect, 0);
            var purlinTuple2 = new Tuple<long, int>(beamIdToConnect, 1);

            // A member that already has a roof connection at either end is skipped. This also
            // keeps the Add calls below from meeting an existing key.
            if (roofConnections.ContainsKey(purlinTuple1) || roofConnections.ContainsKey(purlinTuple2))
                return;

            //have to get one valid connection at the very least
            var end0Connects = new List<Tuple<long, double>>();
            var end1Connects = new List<Tuple<long, double>>();

            if (beamsWithSupportsConnections.ContainsKey(purlinTuple1))
                end0Connects = beamsWithSupportsConnections[purlinTuple1];
            if (beamsWithSupportsConnections.ContainsKey(purlinTuple2))
                end1Connects = beamsWithSupportsConnections[purlinTuple2];

            //make sure it is not a bracing
            end0Connects = end0Connects.Where(x => !horizBracings.Contains(x.Item1)).ToList();
            end1Connects = end1Connects.Where(x => !horizBracings.Contains(x.Item1)).ToList();

            // Only non-bracing members that have roof planes remain as candidates at each end.
            end0Connects = end0Connects.Where(x => inclinedRoofPlanes.ContainsKey(x.Item1)).ToList();
            end1Connects = end1Connects.Where(x => inclinedRoofPlanes.ContainsKey(x.Item1)).ToList();
            if (end0Connects.Count == 0 && end1Connects.Count == 0)
                return;


            //set plane
            var planeIdx = -1;
            List<int> planesChecked = new List<int>();

            // Collects the distinct plane indices seen at end 0; planeIdx is left at the last
            // newly seen one.
            foreach (var conn in end0Connects)
            {
                //get all inclined roof planes for this connection
                foreach (var roofPlane in inclinedRoofPlanes[conn.Item1])
                {
                    if (!planesChecked.Contains(roofPlane.Item1))
                    {
                        planesChecked.Add(roofPlane.Item1);
                        planeIdx = roofPlane.Item1;
                    }
                }
            }
            // With end 0 empty, the first plane of the first end 1 member is taken. Otherwise the
            // end 1 members are searched for a plane also seen at end 0. Because planeIdx is
            // already set, the outer loop stops after the first end 1 member and keeps the end 0
            // choice if that member shares no plane.
            foreach (var conn in end1Connects)
            {
                foreach (var roofPlane in inclinedRoofPlanes[conn.Item1])
                {
                    if (planesChecked.Count == 0)
                    {
                        planeIdx = roofPlane.Item1;
                        break;
                    }
                    else
                    {
                        if (planesChecked.Contains(roofPlane.Item1))
                        {
                            planeIdx = roofPlane.Item1;
                            break;
                        }
                    }
                }

                if (planeIdx != -1)
                    break;
            }

            if (planeIdx == -1)
                return;

            //fix connections
            //connectionsWithRoof are sorted from shortest to longest - get the shortest connection and add to dict
            end0Connects = end0Connects.Where(x => inclinedRoofPlanes[x.Item1].Where(y => y.Item1 == planeIdx).Count() > 0).ToList();
            end1Connects = end1Connects.Where(x => inclinedRoofPlanes[x.Item1].Where(y => y.Item1 == planeIdx).Count() > 0).ToList();

            // OrderBy on Item2 picks the member with the smallest value, without relying on the
            // list's own order; -1 marks an end with no match.
            long item0Id = end0Connects.Count > 0 ? end0Connects.OrderBy(x => x.Item2).First().Item1 : -1;
            long item1Id = end1Connects.Count > 0 ? end1Connects.OrderBy(x => x.Item2).First().Item1 : -1;
            //assign roof connections
            if (item0Id != -1)
                roofConnections.Add(purlinTuple1, item0Id);
            if (item1Id != -1)
                roofConnections.Add(purlinTuple2, item1Id);

            return;
        }
    }
}
