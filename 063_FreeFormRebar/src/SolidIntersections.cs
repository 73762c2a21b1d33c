/*
 * Finds the curves along which the two faces of an IntersectionInfo meet. GetIntersectionFrom
 * first compares edge curves when both faces belong to the same element. It then intersects the
 * two faces' solids with a Boolean operation and remembers that solid in a static list keyed by
 * element ids and solid indices. A solid with faces and edges is filtered down to edges lying on
 * both faces; otherwise overlapping or contained face edges are used. InitSolidIntersectionCache
 * must run before any lookup with two valid ids, because the list is null until then.
 */
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FreeFormRebar;

namespace FreeFormRebar
{
    public static class SolidIntersections
    {
        /// <summary>
        /// Entries are only added; InitSolidIntersectionCache discards them all by replacing the
        /// list.
        /// </summary>
        static IList<IntersectionCache> solidIntersectionsCache;
        /// <summary>
        /// Returns null when either face is missing or the Boolean operation gives no solid;
        /// otherwise it returns a list that may be empty.
        /// </summary>
        public static IList<Curve> GetIntersectionFrom(this Document doc, IntersectionInfo intersectionInfo)
        {
            if (intersectionInfo.FirstFace == null || intersectionInfo.SecondFace == null)
                return null;

            IList<Curve> intersectionCurves = new List<Curve>();
            ElementId id1 = intersectionInfo.FirstFace.Reference != null ? intersectionInfo.FirstFace.Reference.ElementId : ElementId.InvalidElementId;
            ElementId id2 = intersectionInfo.SecondFace.Reference != null ? intersectionInfo.SecondFace.Reference.ElementId : ElementId.InvalidElementId;
            Solid intersectionSolid;

            //If both elements are valid and they are the same element
            //  we can try getting the intersections from the edges. 
            if (id1 != ElementId.InvalidElementId && id2 != ElementId.InvalidElementId && id1 == id2)
            {
                bool undefinedFaces = false;
                intersectionCurves = ExecuteIntersectionFromEdges(intersectionInfo, out undefinedFaces);
                //If the faces intersect each other we can return the intersectionCurves
                if (intersectionCurves.Count > 0)
                    return intersectionCurves;
                // If the solidIdx is the same and it was possible to get the faces
                //  of the freeform element we can return with no curves, this means that no intersection was detected
                if (intersectionInfo.FirstFace.GetSolidIndex(doc) == intersectionInfo.SecondFace.GetSolidIndex(doc) &&
                    !undefinedFaces)
                    return intersectionCurves;
            }

            //Check cache before getting the intersection of two solids
            intersectionSolid = null;
            // The lookup ignores pair order, so a request for (A,0,B,1) finds an entry stored as
            // (B,1,A,0). With an invalid id it always misses and the Boolean operation is
            // recomputed.
            if (!GetIntersectionSolidCache(id1, id2, intersectionInfo.FirstFace.GetSolidIndex(doc), intersectionInfo.SecondFace.GetSolidIndex(doc), out intersectionSolid))
            {
                intersectionSolid = doc.GetSolidIntersection(intersectionInfo);
                // Only pairs with two valid ids are stored, and a null solid is stored too, so a
                // failed intersection is not recomputed for the same pair.
                if (id1 != ElementId.InvalidElementId && id2 != ElementId.InvalidElementId)
                {
                    IntersectionCache iCache = new IntersectionCache();
                    iCache.SolidIdx1 = intersectionInfo.FirstFace.GetSolidIndex(doc);
                    iCache.SolidIdx2 = intersectionInfo.SecondFace.GetSolidIndex(doc);
                    iCache.Id1 = intersectionInfo.FirstFace.Reference.ElementId;
                    iCache.Id2 = intersectionInfo.SecondFace.Reference.ElementId;
                    iCache.IntersectionSolid = intersectionSolid;
                    solidIntersectionsCache.Add(iCache);
                }
            }
            
            if (intersectionSolid == null)
                return null;

            // If the intersection doesn't have a solid
            if (intersectionSolid.Faces.Size == 0 || intersectionSolid.Edges.Size == 0)
            {
                intersectionCurves = ExecuteIntersectionWithoutVolume(intersectionInfo);
            }
            else
                intersectionCurves = ExecuteIntersectionWithVolume(intersectionInfo, intersectionSolid);

            return intersectionCurves;
        }

        static Solid GetSolidIntersection(this Document doc, IntersectionInfo intersection)
        {
            Solid solidFirstFace = intersection.FirstFace.GetSolid(doc);
            Solid solidSecondFace = intersection.SecondFace.GetSolid(doc);

            return BooleanOperationsUtils.ExecuteBooleanOperation(solidFirstFace, solidSecondFace, BooleanOperationsType.Intersect);
        }

        /// <summary>
        /// A curve of the first face is kept when every one of its sample points lies on some curve
        /// of the second face. undefinedFaces reports that a face yielded no curves, which the
        /// caller uses to tell "no intersection" from "unknown".
        /// </summary>
        public static IList<Curve> ExecuteIntersectionFromEdges(this IntersectionInfo inputFaces, out bool undefinedFaces)
        {
            undefinedFaces = false;
            IList<Curve> intersectionCurves = new List<Curve>();
            List<Curve> curveList1 = inputFaces.FirstFace.GetAllCurvesFromFreeFormFace();
            List<Curve> curveList2 = inputFaces.SecondFace.GetAllCurvesFromFreeFormFace();

            if (curveList1.Count == 0 || curveList2.Count == 0)
            {
                undefinedFaces = true;
                return intersectionCurves;
            }

            foreach (Curve arc1 in curveList1)
            {
                List<XYZ> pointsOnArc1 = arc1.getExtraPointsOnCurve(1, true);
                foreach (Curve arc2 in curveList2)
                {
                    bool isCommon = false;
                    foreach (XYZ pointOnArc1 in pointsOnArc1)
                    {
                        isCommon = pointOnArc1.IsPointOnCurve(arc2);
                        if (!isCommon) break;
                    }
                    // With no sample points, isCommon stays false and the curve is not added.
                    if (isCommon)
                        intersectionCurves.Add(arc1);
                }
            }
            return intersectionCurves;
        }

        static IList<Curve> ExecuteIntersectionWithVolume(this IntersectionInfo inputFaces, Solid intersectionSolid)
        {
            List<Curve> intersectionCurves = new List<Curve>();
            List<Curve> edgesCut = new List<Curve>();
            //Get curves from intersectionSolid edges
            foreach (Edge lineArc in intersectionSolid.Edges)
            {
                // Null edges, and edges that give no curve, are skipped.
                if (lineArc == null)
                    continue;

                Curve edgeCut = lineArc.AsCurve();
                if (edgeCut == null)
                    continue;

                edgesCut.Add(edgeCut);
            }

            //Cycle through the edges and check if that edge has a point on
            // both faces. If that edge isn't in the selected faces, we
            // remove it.
            foreach (Curve lineArc in edgesCut)
            {
                List<XYZ> pointsOnArc = lineArc.getExtraPointsOnCurve(1, true);
                bool edgeThrough = false;
                foreach (XYZ pointOnArc in pointsOnArc)
                {
                    bool isPointOnFace = inputFaces.FirstFace.isPointOnFace(pointOnArc) && inputFaces.SecondFace.isPointOnFace(pointOnArc);
                    edgeThrough = isPointOnFace;
                    if (!isPointOnFace)
                        break;
                }
                // An edge with no sample points leaves edgeThrough false and is dropped.
                if (edgeThrough)
                    intersectionCurves.Add(lineArc);
            }

            return intersectionCurves;
        }

        /// <summary>
        /// Returns the overlapping parts of edge pairs, de-duplicated with IsCurveInList. If there
        /// are none, it returns the edges of one face that have both endpoints on the other face.
        /// </summary>
        static IList<Curve> ExecuteIntersectionWithoutVolume(this IntersectionInfo inputFaces)
        {
            List<Curve> intersectionEdges = new List<Curve>();
            List<Curve> curveList1 = inputFaces.FirstFace.GetAllCurvesFromFreeFormFace();
            List<Curve> curveList2 = inputFaces.SecondFace.GetAllCurvesFromFreeFormFace();

            // It first checks for curves in each curveLists that overlap each other.
            foreach (Curve arc1 in curveList1)
            {
                foreach (Curve arc2 in curveList2)
                {
                    IntersectionResultArray intersection;
                    SetComparisonResult foundIntersection = arc2.Intersect(arc1, out intersection);
                    // A disjoint pair is skipped, as is any other pair unless it overlaps or the
                    // intersection result is missing or has exactly three entries.
                    if (foundIntersection == SetComparisonResult.Disjoint
                        || (foundIntersection != SetComparisonResult.Overlap
                        && intersection != null && intersection.Size != 3))
                        continue;
                    //If the curves overlap each other we find the common part
                    Curve commonPart = GetCommonPart(arc1, arc2);
                    if (!commonPart.IsCurveInList(intersectionEdges))
                        intersectionEdges.Add(commonPart);
                }
            }

            //If there were no intersections in the two faces we can check if one face is inserted in the other.
            // In this case, the face that is first to be checked is the one that is most likely inserted in the other.
            if (intersectionEdges.Count == 0)
            {
                // Edges of the second face are tried only when no edge of the first face
                // qualifies, so the two sets are never mixed.
                foreach (Curve edge1 in curveList1)
                {
                    if (inputFaces.SecondFace.isPointOnFace(edge1.GetEndPoint(0)) && inputFaces.SecondFace.isPointOnFace(edge1.GetEndPoint(1)))
                        intersectionEdges.Add(edge1);
                }
                if (intersectionEdges.Count == 0)
                {
                    foreach (Curve edge2 in curveList2)
                    {
                        if (inputFaces.FirstFace.isPointOnFace(edge2.GetEndPoint(0)) && inputFaces.FirstFace.isPointOnFace(edge2.GetEndPoint(1)))
                            intersectionEdges.Add(edge2);
                    }
                }
            }

            // Both branches return a list, so this method never returns null.
            if (intersectionEdges.Count > 0)
                return intersectionEdges;
            else
                return new List<Curve>();
        }

        /// <summary>
        /// If both ends of the first curve lie on the second, the first curve is returned whole.
        /// Failing that, if both ends of the second lie on the first, the second is returned.
        /// Otherwise a straight line joins the first and last shared endpoints.
        /// </summary>
        static Curve GetCommonPart(Curve firstCurve, Curve secondCurve)
        {
            List<XYZ> curveEnds1 = firstCurve.getCurveEnds();
            List<XYZ> curveEnds2 = secondCurve.getCurveEnds();
            List<XYZ> pointsOnBothCurves = new List<XYZ>();

            int ptsHit = 0;
            
            foreach (XYZ pt in curveEnds1)
                if (pt.IsPointOnCurve(secondCurve))
                {
                    pointsOnBothCurves.Add(pt);
                    ptsHit++;
                }

            if (ptsHit == 2)
                return firstCurve;
            
            ptsHit = 0;
            foreach (XYZ pt in curveEnds2)
                if (pt.IsPointOnCurve(firstCurve))
                {
                    pointsOnBothCurves.Add(pt);
                    ptsHit++;
                }

            if (ptsHit == 2)
                return secondCurve;

            // pointsOnBothCurves collects points from both loops. For example, with end A of the
            // first curve on the second and end B of the second on the first, the result is line
            // AB even when the inputs are arcs.
            Line boundLine = Line.CreateBound(pointsOnBothCurves.First(), pointsOnBothCurves.Last()) as Line;
            return boundLine != null ? boundLine as Curve : null;
        }

        public static void InitSolidIntersectionCache()
        {
            solidIntersectionsCache = new List<IntersectionCache>();
        }

        /// <summary>
        /// Returns the first entry that matches in either orientation; the out solid may be null if
        /// a null intersection was stored.
        /// </summary>
        public static bool GetIntersectionSolidCache(ElementId id1, ElementId id2, int solidIdx1, int solidIdx2, out Solid intersectionSolid)
        {
            intersectionSolid = null;
            if (id1 == ElementId.InvalidElementId || id2 == ElementId.InvalidElementId) 
                return false;
            foreach(IntersectionCache iCache in solidIntersectionsCache)
            {
                if ((iCache.Id1 == id1 && iCache.Id2 == id2 && iCache.SolidIdx1 == solidIdx1 && iCache.SolidIdx2 == solidIdx2) ||  
                    (iCache.Id2 == id1 && iCache.Id1 == id2 && iCache.SolidIdx2 == solidIdx1 && iCache.SolidIdx1 == solidIdx2))
                {
                    intersectionSolid = iCache.IntersectionSolid;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// One stored Boolean result, keyed by both element ids and the solid index each face came
    /// from.
    /// </summary>
    public class IntersectionCache
    {
        public Solid IntersectionSolid { get; set; }
        public ElementId Id1 { get; set; }
        public ElementId Id2 { get; set; }
        public int SolidIdx1 { get; set; }
        public int SolidIdx2 { get; set; }
    }
}
