/*
 * Offsets the curves where pairs of faces meet, moving each point of an intersection curve to
 * FirstOffset from the first face and SecondOffset from the second. Generate drives the work:
 * getOffsetablePortions splits each curve into runs of sample points, GetOffsetCurve moves each
 * run's points through getOffsetedPoint and rebuilds a spline, and consecutive results are trimmed
 * to meet at points found by getCrossPoint and adjustCurve. getOffsetedPoint starts from the
 * estimate of BasicManifoldPointOffset and refines it with ImprovedManifoldPointOffset until the
 * measured face distances match the offsets. removeInvalidCurveLoopsImproved then cuts out loops
 * where a later curve runs back onto an earlier one. The input list and the two offsets are set
 * once in the constructor and read by every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Reinforcement.Utilities;

namespace FreeFormRebar
{
    /// <summary>
    /// Generate writes CurveTrf only on IntersectionInfo copies it makes itself, so the entries of
    /// the input list keep their curves on the offset path.
    /// </summary>
    public class CurveOffset
    {
        /// <summary>
        /// Stores the references as given; the list is not copied, so any change the caller makes
        /// to it before Generate is seen by Generate.
        /// </summary>
        public CurveOffset(List<IntersectionInfo> intersections, double firstOffset, double secondOffset)
        {
            Intersections   = intersections;
            FirstOffset     = firstOffset;
            SecondOffset    = secondOffset;
        }

        /// <summary>
        /// Face-pair intersections to offset, in path order: Generate treats consecutive entries as
        /// connected and compares the first entry's start with the last entry's end to detect a
        /// closed loop.
        /// </summary>
        private List<IntersectionInfo> Intersections { get; set; }

        /// <summary>
        /// Offset from the first face of each intersection. The sign picks the side of the face
        /// normal and the magnitude is the distance; BasicManifoldPointOffset divides it by factor,
        /// while ImprovedManifoldPointOffset passes it unchanged to the face.
        /// </summary>
        private double FirstOffset { get; set; }

        /// <summary>
        /// Offset from the second face, used the same way as FirstOffset; when both are zero,
        /// Generate returns its input untouched.
        /// </summary>
        private double SecondOffset { get; set; }

        /// <summary>
        /// Offsets one portion of an intersection curve point by point and rebuilds it as a spline.
        /// It sets invalidOffset and returns null when the points disagree on whether the offset is
        /// invalid, which Generate turns into an error for the whole run. isFirstPortion and
        /// isLastPortion say whether this is the first or last portion Generate got for the
        /// intersection.
        /// </summary>
        private Curve GetOffsetCurve(IntersectionInfo curveToOffset, Curve offsetableCurveTrf, bool isFirstPortion, bool isLastPortion, out bool invalidOffset)
        {
            invalidOffset = false;

            HermiteSpline offsetableCurveTrfNew = null;

            // Either argument being null gives null with invalidOffset left false, which Generate
            // treats as a skipped portion.
            if (curveToOffset == null || offsetableCurveTrf==null)
            {
                return null;
            }

            IList<XYZ> offsetableCurveTrfControlPoints = new List<XYZ>();

            Line containerCurveLine = offsetableCurveTrf as Line;

            // A straight portion between faces that are not both planar is sampled with
            // getExtraPointsOnCurve, so the offset can follow curved faces between its ends; a
            // straight portion between two planar faces uses its tessellation instead.
            if (containerCurveLine != null && (!curveToOffset.FirstFace.isPlanarFace() || !curveToOffset.SecondFace.isPlanarFace()))
            {
                offsetableCurveTrfControlPoints = CurveUtils.getExtraPointsOnCurve(offsetableCurveTrf, 10, true);
            }
            else
            {
                // Splines give their own control points; any other curve type falls back to its
                // tessellation.
                HermiteSpline containerCurveHermiteSpline = offsetableCurveTrf as HermiteSpline;

                if (containerCurveHermiteSpline != null)
                {
                    offsetableCurveTrfControlPoints = containerCurveHermiteSpline.ControlPoints;
                }
                else
                {
                    offsetableCurveTrfControlPoints = offsetableCurveTrf.Tessellate();
                }
            }

            List<XYZ> offsetedPointsList = new List<XYZ>();

            if (offsetableCurveTrfControlPoints.Count>0)
            {
                // The first point's invalid flag becomes the reference and every later point must
                // report the same flag, so a portion whose offset is invalid along only part of
                // its length is rejected rather than half built.
                bool invalidCheckInit = false;

                for (int i=0;i< offsetableCurveTrfControlPoints.Count;i++)
                {
                    bool invalidCheck = false;

                    XYZ pointToOffset = offsetableCurveTrfControlPoints[i];

                    // At the ends of the first and last portions the point is taken at normalized
                    // parameters 1e-06 and 0.999999 instead of the exact end, so the face queries
                    // are made just inside the portion.
                    if (isFirstPortion && i==0)
                    {
                        pointToOffset = offsetableCurveTrf.Evaluate(1e-06, true);

                    }

                    if (isLastPortion && i == offsetableCurveTrfControlPoints.Count-1)
                    {
                        pointToOffset = offsetableCurveTrf.Evaluate(0.999999, true);

                    }

                    // invalidCheck comes from the first estimate made by BasicManifoldPointOffset,
                    // so it is reported even when the refined point comes back null.
                    XYZ offsetedPoint = getOffsetedPoint(pointToOffset, curveToOffset, out invalidCheck);

                    if (i==0 && invalidCheck)
                    {
                        invalidCheckInit = true;
                    }

                    if (invalidCheck != invalidCheckInit)
                    {
                        invalidOffset = true;

                        return null;
                    }

                    // A point that could not be offset is only dropped; the spline is built from
                    // the points that remain.
                    if (offsetedPoint == null)
                    {
                        continue;
                    }

                    // Line portions keep every offset point; the curvature filter below applies
                    // only to curved portions.
                    if (containerCurveLine != null)
                    {
                        offsetedPointsList.Add(offsetedPoint);

                        continue;
                    }

                    // offsetVect runs from the sample to its offset point and is compared with the
                    // portion's second derivative at the projection of the offset point.
                    XYZ offsetVect = offsetedPoint - offsetableCurveTrfControlPoints[i];

                    IntersectionResult offsetableCurveTrfProject = offsetableCurveTrf.Project(offsetedPoint);

                    if (offsetableCurveTrfProject == null)
                    {
                        continue;
                    }

                    // BasisX and BasisY are the first and second derivatives at the projected
                    // parameter. Without a first derivative the point is dropped; without a second
                    // the portion is locally straight, so the point is kept.
                    Transform offsetableCurveDerivatives = offsetableCurveTrf.ComputeDerivatives(offsetableCurveTrfProject.Parameter, false);

                    if (offsetableCurveDerivatives == null || offsetableCurveDerivatives.BasisX == null || offsetableCurveDerivatives.BasisX.IsZeroLength())
                    {
                        continue;
                    }

                    if (offsetableCurveDerivatives.BasisY == null || offsetableCurveDerivatives.BasisY.IsZeroLength())
                    {
                        offsetedPointsList.Add(offsetedPoint);
                        continue;
                    }

                    double curvatureRadius = getCurvatureRadius(offsetableCurveDerivatives.BasisX, offsetableCurveDerivatives.BasisY);

                    // getCurvatureRadius never returns a negative value, so for a positive radius
                    // this test keeps the point when the dot product of the unit offset and the
                    // unit second derivative is below 1. A zero radius makes both sides zero, and
                    // the point is dropped.
                    if (offsetVect.Normalize().DotProduct(offsetableCurveDerivatives.BasisY.Normalize()) * curvatureRadius < Math.Abs(curvatureRadius))
                    {
                        offsetedPointsList.Add(offsetedPoint);
                    }
                }

                // The kept points, in sample order, become the offset portion.
                offsetableCurveTrfNew = FreeFormCurveUtils.CreateSpline(offsetedPointsList.ToList());
            }

            return offsetableCurveTrfNew;
        }

        /// <summary>
        /// Builds the offset path. Returns null when the input is null or empty, when nothing could
        /// be offset, or after setting errorMessage when any portion's offset is invalid. Otherwise
        /// the result holds new IntersectionInfo copies, one per surviving portion, whose CurveTrf
        /// are the trimmed offset curves.
        /// </summary>
        public List<IntersectionInfo> Generate(out string errorMessage)
        {
            errorMessage = "";

            if (Intersections == null || Intersections.Count == 0)
            {
                return null;
            }

            // closeLoop compares the input curves, not the offset ones: the first curve's start
            // and the last curve's end must coincide within IsAlmostEqualTo's tolerance.
            bool closeLoop = Intersections[0].CurveTrf.GetEndPoint(0).IsAlmostEqualTo(Intersections[Intersections.Count - 1].CurveTrf.GetEndPoint(1));

            List<IntersectionInfo> offsetedList = new List<IntersectionInfo>();

            // With both offsets zero, or with isOffsetEnabled returning false, nothing is copied:
            // the caller gets back the same list object it passed in.
            if ((DoubleUtils.IsZero(FirstOffset)  && DoubleUtils.IsZero(SecondOffset)) || !DebugModes.isOffsetEnabled())
            {
                return Intersections;
            }

            for (int i = 0; i < Intersections.Count; i++)
            {
                // An intersection curve may yield several portions, because runs of samples that
                // fail the test in getOffsetablePortions are left out; the trimming below joins
                // neighbours wherever getCrossPoint finds a meeting point.
                IList<Curve> curvePortions = getOffsetablePortions(Intersections[i]);


                if (curvePortions != null && curvePortions.Count>0)
                {
                    for (int j=0; j< curvePortions.Count;j++)
                    {
                        Curve offsetedPortion = curvePortions[j];

                        // A copy of the input entry for each portion, so assigning CurveTrf below
                        // leaves the input's curve as it was and each portion keeps its own curve.
                        IntersectionInfo offsetedCurve = new IntersectionInfo(Intersections[i]);

                        bool invalidOffset = false;

                        // j==0 and j==Count-1 flag the first and last portions so that
                        // GetOffsetCurve nudges those end samples inward; a single portion is
                        // both.
                        offsetedCurve.CurveTrf = GetOffsetCurve(Intersections[i], offsetedPortion, j==0, j== curvePortions.Count-1, out invalidOffset);

                        // One invalid portion aborts the whole run with the resource message and
                        // discards the offsets already made.
                        if (invalidOffset)
                        {
                            errorMessage = Properties.Resources.string_faces_partilay_tangent;

                            return null;
                        }

                        // A null curve, left when no points could be used, is skipped without
                        // breaking the chain; the next portion is joined to the last one kept.
                        if (offsetedCurve == null || offsetedCurve.CurveTrf == null)
                        {
                            continue;
                        }

                        // Joins this portion to the last one kept: both are cut or extended to
                        // their cross point, the previous one at its end and this one at its
                        // start. If the previous curve cannot be rebuilt it is removed; if this
                        // one cannot, the null check before Add drops it.
                        if (offsetedList.Count > 0)
                        {
                            IntersectionInfo previousCurveInfo = offsetedList[offsetedList.Count - 1];

                            //getting crossPoint
                            XYZ previousCurveStart = previousCurveInfo.CurveTrf.GetEndPoint(0);
                            XYZ previousCurveEnd = previousCurveInfo.CurveTrf.GetEndPoint(1);

                            XYZ currentCurveStart = offsetedCurve.CurveTrf.GetEndPoint(0);
                            XYZ currentCurveEnd = offsetedCurve.CurveTrf.GetEndPoint(1);

                            // getCrossPoint checks shared ends first, so portions that already
                            // touch are joined at the shared point without a search.
                            XYZ crossPoint = getCrossPoint(previousCurveInfo.CurveTrf, offsetedCurve.CurveTrf, previousCurveStart, previousCurveEnd, currentCurveStart, currentCurveEnd, false);


                            if (crossPoint != null)
                            {
                                offsetedCurve.CurveTrf = adjustCurve(offsetedCurve.CurveTrf, crossPoint, false);

                                Curve previousCurveTrf = adjustCurve(previousCurveInfo.CurveTrf, crossPoint, true);

                                if (previousCurveTrf != null)
                                {
                                    previousCurveInfo.CurveTrf = previousCurveTrf;

                                    offsetedList[offsetedList.Count - 1] = previousCurveInfo;
                                }
                                else
                                {
                                    offsetedList.RemoveAt(offsetedList.Count - 1);
                                }
                            }

                            //updating the first curve if the list has a loop
                            if (Intersections.Count >= 2)
                            {
                                // On a closed loop, the last portion of the last intersection is
                                // also joined to the first kept curve, this one at its end and the
                                // first at its start. The end points used were read before the
                                // trim above, and the enclosing Count > 0 check ensures a first
                                // curve exists.
                                if (closeLoop && i == Intersections.Count - 1 && j == curvePortions.Count - 1)
                                {
                                    XYZ lastCurveStart = currentCurveStart;
                                    XYZ lastCurveEnd = currentCurveEnd;

                                    XYZ firstCurveStart = offsetedList[0].CurveTrf.GetEndPoint(0);
                                    XYZ firstCurveEnd = offsetedList[0].CurveTrf.GetEndPoint(1);

                                    XYZ closeCrossPoint = getCrossPoint(offsetedCurve.CurveTrf, offsetedList[0].CurveTrf, lastCurveStart, lastCurveEnd, firstCurveStart, firstCurveEnd, false);

                                    if (closeCrossPoint != null)
                                    {
                                        offsetedCurve.CurveTrf = adjustCurve(offsetedCurve.CurveTrf, closeCrossPoint, true);

                                        Curve firstCurveTrf = adjustCurve(offsetedList[0].CurveTrf, closeCrossPoint, false);

                                        if (firstCurveTrf != null)
                                        {
                                            offsetedList[0].CurveTrf = firstCurveTrf;
                                        }
                                        else
                                        {
                                            // If the first curve cannot be rebuilt it is dropped,
                                            // and the next curve becomes index 0.
                                            offsetedList.RemoveAt(0);
                                        }
                                    }
                                }
                            }
                        }

                        //add the offseted curve to the list
                        if (offsetedCurve != null && offsetedCurve.CurveTrf != null)
                        {
                            offsetedList.Add(offsetedCurve);
                        }
                    }
                }
            }

            if (offsetedList.Count > 0)
            {
                if (offsetedList.Count>1)
                {
                    // Loop removal needs at least two curves; it edits the list's entries in place
                    // and removes the curves inside each loop.
                    offsetedList = removeInvalidCurveLoopsImproved(offsetedList);
                }

                return offsetedList;
            }

            return null;
        }

        /// <summary>
        /// Finds the point at FirstOffset from the first face and SecondOffset from the second for
        /// one sample on the intersection curve. The basic estimate is returned as is when it is
        /// flagged invalid, lies past both faces' edges, or both face offsets coincide; otherwise
        /// it is refined. Returns null when any step fails, or when the refinement cycles or runs
        /// past its pass limit.
        /// </summary>
        private XYZ getOffsetedPoint(XYZ pointTrf, IntersectionInfo intersection, out bool invalidOffset)
        {
            invalidOffset = false;

            XYZ firstOffsetPointTrf = null;
            XYZ secondOffsetPointTrf = null;
            bool onBothFacesExtents = false;

            XYZ basicOffsetPoint = BasicManifoldPointOffset(pointTrf, intersection, out firstOffsetPointTrf, out secondOffsetPointTrf, out invalidOffset, out onBothFacesExtents);

            if (basicOffsetPoint == null)
            {
                return null;
            }

            if (invalidOffset || onBothFacesExtents)
            {
                return basicOffsetPoint;
            }

            // Coinciding offset points mean BasicManifoldPointOffset returned without intersecting
            // its two lines, so there is nothing to refine.
            if (firstOffsetPointTrf.IsAlmostEqualTo(secondOffsetPointTrf))
            {
                return basicOffsetPoint;
            }


            // The intersection curve's tangent is taken at the projections of both the sample and
            // the estimate. If they differ by more than the PositiveCosine angle, the estimate has
            // moved to a part of the curve where its direction differs.
            XYZ intersectionCurveDerivativeTrfFirst = null;

            IntersectionResult intersectionProjectTrfFirst = intersection.CurveTrf.Project(pointTrf);

            if (intersectionProjectTrfFirst != null)
            {
                Transform intersectionDerivativesTrf = intersection.CurveTrf.ComputeDerivatives(intersectionProjectTrfFirst.Parameter, false);

                if (intersectionDerivativesTrf != null && intersectionDerivativesTrf.BasisX != null && !intersectionDerivativesTrf.BasisX.IsZeroLength())
                {
                    intersectionCurveDerivativeTrfFirst = intersectionDerivativesTrf.BasisX;
                }
            }

            XYZ intersectionCurveDerivativeTrfSecond = null;

            IntersectionResult intersectionProjectTrfSecond = intersection.CurveTrf.Project(basicOffsetPoint);

            if (intersectionProjectTrfSecond != null)
            {
                Transform intersectionDerivativesTrf = intersection.CurveTrf.ComputeDerivatives(intersectionProjectTrfSecond.Parameter, false);

                if (intersectionDerivativesTrf != null && intersectionDerivativesTrf.BasisX != null && !intersectionDerivativesTrf.BasisX.IsZeroLength())
                {
                    intersectionCurveDerivativeTrfSecond = intersectionDerivativesTrf.BasisX;
                }
            }

            if (intersectionCurveDerivativeTrfFirst != null && intersectionCurveDerivativeTrfSecond != null && intersectionCurveDerivativeTrfFirst.Normalize().DotProduct(intersectionCurveDerivativeTrfSecond.Normalize()) < DoubleUtils.PositiveCosine())
            {
                // The offsets are divided by 2, 4, 8 and so on until the estimate projects back
                // onto the sample; this loop ends only on that match or on a null estimate. For
                // offsets 0.4 and 0.2, the first retry uses 0.2 and 0.1 and the second 0.1 and
                // 0.05.
                double factor = 2;

                while (!pointTrf.IsAlmostEqualTo(intersection.CurveTrf.Project(basicOffsetPoint).XYZPoint))
                {
                    bool invalidOffset2 = false;
                    bool onBothFacesExtents2 = false;

                    basicOffsetPoint = BasicManifoldPointOffset(pointTrf, intersection, out firstOffsetPointTrf, out secondOffsetPointTrf, out invalidOffset2, out onBothFacesExtents2, factor);

                    if (basicOffsetPoint == null)
                    {
                        return null;
                    }

                    //multiplying by two for next tentative
                    factor *= 2;
                }
            }

            // intersectionOffsetPointTrf holds the input of the current refinement pass and
            // improvedOffsetPointMemento the input of the pass before; both are copied into new
            // XYZ objects.
            XYZ intersectionOffsetPointTrf = new XYZ(basicOffsetPoint.X, basicOffsetPoint.Y, basicOffsetPoint.Z);

            XYZ improvedOffsetPointMemento = null;

            int index = 0;

            // Each pass feeds the latest estimate to ImprovedManifoldPointOffset. A new point
            // equal to the input is a fixed point and is returned, which includes the case where
            // ImprovedManifoldPointOffset hands its input back. A new point equal to the input of
            // the previous pass is a two-step cycle and gives null.
            while (basicOffsetPoint != null)
            {
                // Passes with index 0 through 50 run, so there are at most 51 refinements before
                // this check returns null.
                if (index > 50)
                {
                    return null;
                }

                double firstFaceDist = double.MaxValue;
                double secondFaceDist = double.MaxValue;

                basicOffsetPoint = ImprovedManifoldPointOffset(basicOffsetPoint, intersection, out firstOffsetPointTrf, out secondOffsetPointTrf, out firstFaceDist, out secondFaceDist);

                if (basicOffsetPoint == null)
                {
                    return null;
                }

                // On a match the loop breaks and the method returns intersectionOffsetPointTrf,
                // the point passed into this pass, not the new estimate.
                if (DoubleUtils.AreEqual(secondFaceDist, Math.Abs(SecondOffset), DoubleUtils.OffsetTolerance()) && DoubleUtils.AreEqual(firstFaceDist, Math.Abs(FirstOffset), DoubleUtils.OffsetTolerance()))
                {
                    break;
                }

                if (intersectionOffsetPointTrf.IsAlmostEqualTo(basicOffsetPoint))
                {
                    return basicOffsetPoint;
                }

                if (improvedOffsetPointMemento != null && improvedOffsetPointMemento.IsAlmostEqualTo(basicOffsetPoint))
                {
                    return null;
                }

                // Shifts the history: the memento takes the current input, and the new estimate
                // becomes the next input.
                improvedOffsetPointMemento = new XYZ(intersectionOffsetPointTrf.X, intersectionOffsetPointTrf.Y, intersectionOffsetPointTrf.Z);

                intersectionOffsetPointTrf = new XYZ(basicOffsetPoint.X, basicOffsetPoint.Y, basicOffsetPoint.Z);

                index++;
            }

            return intersectionOffsetPointTrf;
        }

        /// <summary>
        /// Reports whether point lies on an edge of face, as found by GetEdgeContainingPoint. When
        /// it does, interiorDir is the unit cross product of the face normal and the edge
        /// direction; its sign follows the edge direction the face returns.
        /// BasicManifoldPointOffset compares it with the directions from the offset points to its
        /// result.
        /// </summary>
        private bool isPointOnEdge(FreeFormFace face, XYZ point, out XYZ interiorDir)
        {
            interiorDir = null;

            if (point == null)
            {
                return false;
            }

            XYZ faceNormal = face.GetNormalForPoint(point, null);

            XYZ edgeDir = null;

            Edge onedgeindicator = face.GetEdgeContainingPoint(point, out edgeDir);

            if (onedgeindicator != null)
            {
                interiorDir = faceNormal.CrossProduct(edgeDir).Normalize();

                return true;
            }

            return false;
        }

        /// <summary>
        /// First estimate of the offset point. Each face normal is flipped to match the sign of its
        /// cover, the point is moved along each normal by the cover divided by factor, and the two
        /// lines through those points, lying in the plane normal to the edge, are intersected. For
        /// perpendicular faces with normals X and Y and covers 0.1 and 0.2, the points are
        /// (0.1,0,0) and (0,0.2,0), the directions are -Y and X, and the result is (0.1,0.2,0).
        /// </summary>
        private XYZ BasicManifoldPointOffset(XYZ pointTrf, IntersectionInfo intersection, out XYZ firstOffsetPointTrf, out XYZ secondOffsetPointTrf, out bool invalidOffset, out bool onBothFacesExtents, double factor = 1)
        {
            firstOffsetPointTrf = null;
            secondOffsetPointTrf = null;
            invalidOffset = false;
            onBothFacesExtents = false;

            // Both projections must succeed; a point that cannot be projected onto either face
            // yields null, which getOffsetablePortions treats as a sample to skip.
            XYZ projpt1 = intersection.FirstFace.ProjectPointOnFace(pointTrf, null);

            if (projpt1 == null)
            {
                return null;
            }

            XYZ projpt2 = intersection.SecondFace.ProjectPointOnFace(pointTrf, null);

            if (projpt2 == null)
            {
                return null;
            }


            XYZ normal1 = intersection.FirstFace.GetNormalForPoint(pointTrf, null);

            if (normal1 == null)
            {
                return null;
            }

            // switchDirIfNegativeValue gives a direction matching the sign of the offset, so only
            // the magnitude is used as the distance; factor shrinks it during the retries in
            // getOffsetedPoint.
            XYZ firstDir = GeomUtils.switchDirIfNegativeValue(normal1, FirstOffset);

            firstOffsetPointTrf = FreeFormCurveUtils.OffsetPoint(pointTrf, firstDir, Math.Abs(FirstOffset / factor));

            XYZ normal2 = intersection.SecondFace.GetNormalForPoint(pointTrf, null);

            if (normal2 == null)
            {
                return null;
            }

            XYZ secondDir = GeomUtils.switchDirIfNegativeValue(normal2, SecondOffset);

            secondOffsetPointTrf = FreeFormCurveUtils.OffsetPoint(pointTrf, secondDir, Math.Abs(SecondOffset / factor));

            double dotProduct = firstDir.DotProduct(secondDir);

            // Invalid when the offset directions point the same way but the offsets differ, since
            // no point then sits at both distances, or when the directions are opposite. Equal
            // directions with equal offsets are not flagged; if their offset points coincide, the
            // first is returned.
            invalidOffset = (DoubleUtils.AreEqual(dotProduct, 1, 0.0001) && !DoubleUtils.AreEqual(FirstOffset, SecondOffset, 1e-09)) || DoubleUtils.AreEqual(dotProduct, -1, 0.0001);
            if (invalidOffset || firstOffsetPointTrf.IsAlmostEqualTo(secondOffsetPointTrf))
            {
                return firstOffsetPointTrf;
            }

            // pointNormal is normal to both offset directions, along the edge, and a zero-length
            // result returns null. normalX and normalY lie in the plane across the edge, each
            // perpendicular to its own offset direction, so each line runs beside its face at the
            // offset distance.
            XYZ pointNormal = firstDir.CrossProduct(secondDir).Normalize();

            if (pointNormal == null || pointNormal.IsZeroLength())
            {
                return null;
            }

            XYZ normalX = firstDir.CrossProduct(pointNormal).Normalize();

            XYZ normalY = secondDir.CrossProduct(pointNormal).Normalize();

            XYZ writablePoint = GeomUtils.getIntersectionPoint(firstOffsetPointTrf, normalX, secondOffsetPointTrf, normalY);

            if (writablePoint != null)
            {
                XYZ facePointInteriorDir1 = null;

                // Only for a sample on an edge of both faces with non-parallel directions:
                // onBothFacesExtents is set when the directions from each offset point to the
                // result give a dot product of sign -1 with that face's interiorDir.
                // getOffsetedPoint then returns the result without refinement.
                if (isPointOnEdge(intersection.FirstFace, pointTrf, out facePointInteriorDir1))
                {
                    XYZ facePointInteriorDir2 = null;

                    if (isPointOnEdge(intersection.SecondFace, pointTrf, out facePointInteriorDir2))
                    {
                        XYZ offsetedPointInteriorDir1 = (writablePoint - firstOffsetPointTrf).Normalize();

                        XYZ offsetedPointInteriorDir2 = (writablePoint - secondOffsetPointTrf).Normalize();

                        if (DoubleUtils.AreEqual(dotProduct, 1, 0.0001))
                        {
                            onBothFacesExtents = false;
                        }
                        else

                        {
                            onBothFacesExtents = Math.Sign(offsetedPointInteriorDir1.DotProduct(facePointInteriorDir1)) == -1 && Math.Sign(offsetedPointInteriorDir2.DotProduct(facePointInteriorDir2)) == -1;
                        }
                    }
                }
            }
            return writablePoint;
        }

        /// <summary>
        /// One refinement step. Each face's OffsetPoint is called with pointTrf and its offset,
        /// yielding points, normals and the distance values that getOffsetedPoint tests; a line is
        /// drawn from each face's offset point, and their intersection is the next estimate.
        /// Returns null when either face fails or the normals are parallel, and returns pointTrf
        /// when the two line bases coincide.
        /// </summary>
        private XYZ ImprovedManifoldPointOffset(XYZ pointTrf, IntersectionInfo intersectionTrf, out XYZ firstOffsetPointTrf, out XYZ secondOffsetPointTrf, out double distanceToFirstTargetInfo, out double distanceToSecondTargetInfo)
        {
            firstOffsetPointTrf = null;
            secondOffsetPointTrf = null;
            distanceToFirstTargetInfo = double.MaxValue;
            distanceToSecondTargetInfo = double.MaxValue;

            XYZ firstMainFaceNormal = null;
            XYZ firstOffsetedNormal = null;
            XYZ secondMainFaceNormal = null;
            XYZ secondOffsetedNormal = null;

            XYZ firstOffsetedPoint = null;

            distanceToFirstTargetInfo = double.MaxValue;

            if (FreeFormFaceProjectionStatus.Failed == intersectionTrf.FirstFace.OffsetPoint(pointTrf, FirstOffset, out firstOffsetedPoint, out firstOffsetPointTrf, out firstMainFaceNormal, out firstOffsetedNormal, out distanceToFirstTargetInfo))
            {
                return null;
            }

            XYZ secondOffsetedPoint = null;

            distanceToSecondTargetInfo = double.MaxValue;

            if (FreeFormFaceProjectionStatus.Failed == intersectionTrf.SecondFace.OffsetPoint(pointTrf, SecondOffset, out secondOffsetedPoint, out secondOffsetPointTrf, out secondMainFaceNormal, out secondOffsetedNormal, out distanceToSecondTargetInfo))
            {
                return null;
            }

            // The edge tangent is the cross product of the two main face normals; parallel normals
            // give a zero vector, and no step is possible.
            XYZ tangetTrf = firstMainFaceNormal.CrossProduct(secondMainFaceNormal).Normalize();

            if (tangetTrf == null || tangetTrf.IsZeroLength())
            {
                return null;
            }

            // When the face gives no offset normal, one is built by crossing the vector from
            // pointTrf to the face's offset point with the tangent signed by the offset. If that
            // offset point equals pointTrf, the point one unit along the main face normal is used
            // instead, so the cross product stays non-zero.
            if (firstOffsetedNormal == null)
            {
                if (firstOffsetedPoint.IsAlmostEqualTo(pointTrf))
                {
                    firstOffsetedNormal = (FreeFormCurveUtils.OffsetPoint(firstOffsetedPoint, firstMainFaceNormal, 1) - pointTrf).CrossProduct(GeomUtils.switchDirIfNegativeValue(tangetTrf, FirstOffset)).Normalize();
                }
                else
                {
                    firstOffsetedNormal = (firstOffsetedPoint - pointTrf).CrossProduct(GeomUtils.switchDirIfNegativeValue(tangetTrf, FirstOffset)).Normalize();
                }
            }

            if (secondOffsetedNormal == null)
            {
                if (secondOffsetedPoint.IsAlmostEqualTo(pointTrf))
                {
                    secondOffsetedNormal = GeomUtils.switchDirIfNegativeValue(FreeFormCurveUtils.OffsetPoint(secondOffsetedPoint, secondMainFaceNormal, 1) - pointTrf, SecondOffset).CrossProduct(GeomUtils.switchDirIfNegativeValue(tangetTrf, SecondOffset)).Normalize();
                }
                else
                {
                    secondOffsetedNormal = (secondOffsetedPoint - pointTrf).CrossProduct(GeomUtils.switchDirIfNegativeValue(tangetTrf, SecondOffset)).Normalize();
                }
            }

            // With a zero offset, the line for that face starts from the other point OffsetPoint
            // returns, firstOffsetedPoint or secondOffsetedPoint.
            XYZ previousFirstOffsetPoint = firstOffsetPointTrf;

            if (DoubleUtils.IsZero(FirstOffset))
            {
                previousFirstOffsetPoint = firstOffsetedPoint;
            }

            XYZ previousSecondOffsetPoint = secondOffsetPointTrf;

            if (DoubleUtils.IsZero(SecondOffset))
            {
                previousSecondOffsetPoint = secondOffsetedPoint;
            }

            // Coinciding bases leave nothing to intersect; returning pointTrf unchanged makes
            // getOffsetedPoint see no movement and stop with that point.
            if (!previousSecondOffsetPoint.IsAlmostEqualTo(previousFirstOffsetPoint))
            {
                return GeomUtils.getIntersectionPoint(previousSecondOffsetPoint, secondOffsetedNormal, previousFirstOffsetPoint, firstOffsetedNormal);
            }

            return pointTrf;
        }

        /// <summary>
        /// Finds where two consecutive curves meet or would meet, given the end points to test.
        /// Shared ends are returned directly; otherwise it starts from the first curve's end and
        /// the second's start and intersects the lines getCurveTangentAtPoint gives at the latest
        /// point, until the gap stops shrinking. With bCheckBetweenCurves it rejects a point nearer
        /// the first curve's start than its end, or nearer the second curve's end than its start.
        /// </summary>
        public static XYZ getCrossPoint(Curve firstOffsetCurve, Curve secondOffsetCurve, XYZ firstOffsetCurveStart, XYZ firstOffsetCurveEnd, XYZ secondOffsetCurveStart, XYZ secondOffsetCurveEnd, bool bCheckBetweenCurves = false)
        {
            // Ends are matched in this order, and the first match wins: first end against second
            // end, then against second start; then first start against second start, then against
            // second end.
            if (firstOffsetCurveEnd.IsAlmostEqualTo(secondOffsetCurveEnd) || firstOffsetCurveEnd.IsAlmostEqualTo(secondOffsetCurveStart))
            {
                return firstOffsetCurveEnd;
            }

            if (firstOffsetCurveStart.IsAlmostEqualTo(secondOffsetCurveStart) || firstOffsetCurveStart.IsAlmostEqualTo(secondOffsetCurveEnd))
            {
                return firstOffsetCurveStart;
            }

            XYZ lastPointSearch = null;

            int index = 0;

            double minDist = double.MaxValue;

            while (true)
            {
                XYZ tangent1 = null;
                XYZ normal1 = null;

                XYZ tangent2 = null;
                XYZ normal2 = null;

                if (index == 0)
                {
                    CurveUtils.getCurveTangentAtPoint(firstOffsetCurve, firstOffsetCurveEnd, out tangent1, out normal1);
                    CurveUtils.getCurveTangentAtPoint(secondOffsetCurve, secondOffsetCurveStart, out tangent2, out normal2);
                }
                else
                {
                    CurveUtils.getCurveTangentAtPoint(firstOffsetCurve, lastPointSearch, out tangent1, out normal1);
                    CurveUtils.getCurveTangentAtPoint(secondOffsetCurve, lastPointSearch, out tangent2, out normal2);
                }

                if (tangent1 == null || normal1 == null || tangent2 == null || normal2 == null)
                {
                    return null;
                }

                // getIntersectionPoint takes a point and a direction for each line, as in
                // BasicManifoldPointOffset, so tangent1 and tangent2 serve as points and normal1
                // and normal2 as directions.
                lastPointSearch = GeomUtils.getIntersectionPoint(tangent1, normal1, tangent2, normal2);

                if (lastPointSearch == null)
                {
                    return null;
                }

                // On the first pass an answer is accepted at once when it projects onto an end of
                // each curve, as a point on the extension past both ends does.
                if (index == 0)
                {
                    if ((secondOffsetCurve.Project(lastPointSearch).XYZPoint.IsAlmostEqualTo(secondOffsetCurveEnd) || secondOffsetCurve.Project(lastPointSearch).XYZPoint.IsAlmostEqualTo(secondOffsetCurveStart)) && (firstOffsetCurve.Project(lastPointSearch).XYZPoint.IsAlmostEqualTo(firstOffsetCurveEnd) || firstOffsetCurve.Project(lastPointSearch).XYZPoint.IsAlmostEqualTo(firstOffsetCurveStart)))
                    {
                        if (bCheckBetweenCurves)
                        {
                            if (firstOffsetCurveEnd.DistanceTo(lastPointSearch) > firstOffsetCurveStart.DistanceTo(lastPointSearch) || secondOffsetCurveStart.DistanceTo(lastPointSearch) > secondOffsetCurveEnd.DistanceTo(lastPointSearch))
                            {
                                return null;
                            }
                        }

                        return lastPointSearch;
                    }
                }
                else
                {
                    // Later passes continue while the distance between the two base points falls
                    // by more than 0.0001. Because minDist starts at double.MaxValue, the first
                    // later pass always continues. Because each further pass must shrink the
                    // distance by that much, the loop is bound to end.
                    double distance = tangent2.DistanceTo(tangent1);

                    if (!(DoubleUtils.AreEqual(distance, minDist, 0.0001)) && distance < minDist)
                    {
                        minDist = distance;
                    }
                    else
                    {
                        Plane firstPlane = null;
                        Plane secondPlane = null;
                        Plane scoutingPlane = null;

                        // When exactly one curve lies in a plane, the final point is moved into
                        // that plane by projecting it and rebuilding it from the plane's UV
                        // coordinates; when both or neither do, it is left as found.
                        FreeFormCurveUtils.getPlaneOfCurve(firstOffsetCurve, out firstPlane);

                        FreeFormCurveUtils.getPlaneOfCurve(secondOffsetCurve, out secondPlane);

                        if (firstPlane != null && secondPlane == null)
                        {
                            scoutingPlane = firstPlane;
                        }

                        if (firstPlane == null && secondPlane != null)
                        {
                            scoutingPlane = secondPlane;
                        }

                        if (scoutingPlane != null)
                        {
                            UV uv; double d;

                            scoutingPlane.Project(lastPointSearch, out uv, out d);

                            lastPointSearch = (uv.U * scoutingPlane.XVec + uv.V * scoutingPlane.YVec + scoutingPlane.Origin);
                        }

                        if (bCheckBetweenCurves)
                        {
                            if (firstOffsetCurveEnd.DistanceTo(lastPointSearch) > firstOffsetCurveStart.DistanceTo(lastPointSearch) || secondOffsetCurveStart.DistanceTo(lastPointSearch) > secondOffsetCurveEnd.DistanceTo(lastPointSearch))
                            {
                                return null;
                            }
                        }

                        return lastPointSearch;
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// Cuts or extends curve so that one end becomes point: the end when adjustAtEnd is true,
        /// the start otherwise. Lines are rebuilt between the kept end and point. Other curves are
        /// rebuilt as splines through their control points or tessellation after dropping the
        /// points beyond point's projection.
        /// </summary>
        public static Curve adjustCurve(Curve curve, XYZ point, bool adjustAtEnd)
        {
            if (curve as Line != null)
            {
                XYZ startPt;
                XYZ endPt;

                if (adjustAtEnd)
                {
                    startPt = curve.GetEndPoint(0);

                    endPt = point;
                }
                else
                {
                    startPt = point;

                    endPt = curve.GetEndPoint(1);
                }

                return Line.CreateBound(startPt, endPt);
            }
            else
            {
                IntersectionResult curveProject = curve.Project(point);

                IList<XYZ> curveControls = new List<XYZ>();

                HermiteSpline containerCurveHermiteSpline = curve as HermiteSpline;

                if (containerCurveHermiteSpline != null)
                {
                    curveControls = containerCurveHermiteSpline.ControlPoints;
                }
                else
                {
                    curveControls = curve.Tessellate();
                }


                // Trailing points are removed while the last segment is shorter than the distance
                // from the last point to the projection. For points at x = 0, 1, 2, 3 and a
                // projection at x = 1.4, 3 goes (1 < 1.6), then 2 stays (1 > 0.6) and is replaced
                // by point, giving 0, 1, point. With one point left, the loop ends without placing
                // point.
                if (adjustAtEnd)
                {
                    // The parameter is compared exactly; when the projection lands on the end
                    // parameter, only the last control point is moved to point.
                    if (curveProject.Parameter == curve.GetEndParameter(1))
                    {
                        curveControls[curveControls.Count - 1] = point;
                    }
                    else
                    {
                        while (curveControls.Count > 1)
                        {
                            double distanceToLast = curveControls[curveControls.Count - 1].DistanceTo(curveControls[curveControls.Count - 2]);

                            double distanceToIntersectionPt = curveControls[curveControls.Count - 1].DistanceTo(curveProject.XYZPoint);

                            if (distanceToLast < distanceToIntersectionPt)
                            {
                                curveControls.RemoveAt(curveControls.Count - 1);
                            }
                            else
                            {
                                curveControls[curveControls.Count - 1] = point;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // The start is handled the same way from the front of the list, removing
                    // leading points instead.
                    if (curveProject.Parameter == curve.GetEndParameter(0))
                    {
                        curveControls[0] = point;
                    }
                    else
                    {
                        while (curveControls.Count > 1)
                        {
                            double distanceToLast = curveControls[0].DistanceTo(curveControls[1]);

                            double distanceToIntersectionPt = curveControls[0].DistanceTo(curveProject.XYZPoint);

                            if (distanceToLast < distanceToIntersectionPt)
                            {
                                curveControls.RemoveAt(0);
                            }
                            else
                            {
                                curveControls[0] = point;
                                break;
                            }
                        }
                    }
                }

                // Any curve that is not a line comes back from CreateSpline.
                return FreeFormCurveUtils.CreateSpline(curveControls.ToList());
            }
        }

        /// <summary>
        /// Looks for a later curve that comes back onto an earlier one by stepping backwards along
        /// the later curve from its end, skipping samples near the earlier curve's ends, until a
        /// sample lies within OffsetTolerance of the earlier curve. The pair is then trimmed to its
        /// cross point and every curve between them is removed.
        /// </summary>
        private List<IntersectionInfo> removeInvalidCurveLoops(List<IntersectionInfo> curves)
        {
            if (curves.Count <= 1)
            {
                return curves;
            }

            double offsetTol = DoubleUtils.OffsetTolerance();

            for (int firstCurveIndex=0; firstCurveIndex<curves.Count; firstCurveIndex++)
            {
                Curve firstCrv = curves[firstCurveIndex].CurveTrf;

                int secondCurveIndex = curves.Count - 1;

                while (secondCurveIndex > firstCurveIndex)
                {
                    Curve secondCrv = curves[secondCurveIndex].CurveTrf;

                    double  parameter0 = secondCrv.GetEndParameter(0);
                    double parameterN = secondCrv.GetEndParameter(1);

                    IntersectionResult intersectionProj = null;

                    // The steps are raw curve parameters, so the number of samples grows with the
                    // parameter range divided by OffsetTolerance.
                    double parameter = (parameterN - offsetTol);

                    bool parameterFound = false;

                    XYZ samePoint = null;

                    while (parameter > (parameter0 + offsetTol))
                    {
                        samePoint = secondCrv.Evaluate(parameter, false);

                        if ( samePoint.DistanceTo(firstCrv.GetEndPoint(1))< offsetTol || samePoint.DistanceTo(firstCrv.GetEndPoint(0)) < offsetTol)
                        {
                            parameter -= offsetTol;

                            continue;
                        }
                        
                        intersectionProj = firstCrv.Project(samePoint);

                        if (intersectionProj != null && Math.Abs(intersectionProj.Distance) < offsetTol)
                        {
                            parameterFound = true;

                            break;
                        }

                        parameter -= offsetTol;
                    }

                    if (parameterFound && intersectionProj!=null)
                    {
                        //getting cross point between curves

                        XYZ firstCrvStart = firstCrv.GetEndPoint(0);

                        XYZ firstCrvEnd = intersectionProj.XYZPoint;

                        XYZ secondCrvStart = samePoint;

                        XYZ secondCrvEnd = secondCrv.GetEndPoint(1);


                        XYZ crossPoint = getCrossPoint(firstCrv, secondCrv, firstCrvStart, firstCrvEnd, secondCrvStart, secondCrvEnd, false);

                        if (crossPoint != null)
                        {
                            curves[firstCurveIndex].CurveTrf = adjustCurve(curves[firstCurveIndex].CurveTrf, crossPoint, true);

                            curves[secondCurveIndex].CurveTrf = adjustCurve(curves[secondCurveIndex].CurveTrf, crossPoint, false);

                            bool removed = false;

                            while (secondCurveIndex-1 > firstCurveIndex)
                            {
                                curves.RemoveAt(secondCurveIndex-1);

                                removed = true;

                                secondCurveIndex--;
                            }

                            if (removed)
                            {
                                continue;
                            }
                        }
                    }

                    secondCurveIndex--;
                }
            }

            return curves;
        }

        /// <summary>
        /// Removes loops formed when a later curve touches an earlier one. For each earlier curve
        /// it checks later curves from the end of the list backwards, using the closest points
        /// between the pair. On a touch, the earlier curve is cut at its end and the later one at
        /// its start to the cross point, and the curves between them are removed. Entries change in
        /// place and the same list is returned.
        /// </summary>
        private List<IntersectionInfo> removeInvalidCurveLoopsImproved(List<IntersectionInfo> curves)
        {
            if (curves.Count <= 1)
            {
                return curves;
            }

            double offsetTol = DoubleUtils.OffsetTolerance();

            for (int firstCurveIndex = 0; firstCurveIndex < curves.Count; firstCurveIndex++)
            {
                Curve firstCrv = curves[firstCurveIndex].CurveTrf;

                int secondCurveIndex = curves.Count - 1;

                while (secondCurveIndex > firstCurveIndex)
                {
                    Curve secondCrv = curves[secondCurveIndex].CurveTrf;

                    IList<ClosestPointsPairBetweenTwoCurves> closesPtPairs = new List<ClosestPointsPairBetweenTwoCurves>();

                    // Any exception from ComputeClosestPoints is swallowed, and the pair is
                    // treated as not touching.
                    try
                    {
                        firstCrv.ComputeClosestPoints(secondCrv, true, true, false, ref closesPtPairs);

                    }
                    catch
                    { 
                    }

                    if (closesPtPairs!=null && closesPtPairs.Count>0)
                    {
                        double minDtoStart = double.MaxValue;

                        int closestPtPairIndex = -1;

                        // Pairs at zero length along the first curve, within
                        // ShortCurveLenghtTollerance of its start, are skipped, so a curve ending
                        // at the first curve's start, as the last curve of a closed loop does, is
                        // not counted. Of the rest, the pair with the smallest parameter on the
                        // first curve whose distance is at most OffsetTolerance wins.
                        for (int i=0;i< closesPtPairs.Count;i++)
                        {
                            double distanceAlong = CurveUtils.getDistanceAlongCurveAtParameter(firstCrv, closesPtPairs[i].ParameterOnFirstCurve, true);

                            if (DoubleUtils.IsZero(distanceAlong, DoubleUtils.ShortCurveLenghtTollerance))
                            {
                                continue;
                            }

                            if (closesPtPairs[i].ParameterOnFirstCurve < minDtoStart)
                            {
                                if (DoubleUtils.AreEqual(closesPtPairs[i].Distance, offsetTol) || closesPtPairs[i].Distance < offsetTol)
                                {
                                    minDtoStart = closesPtPairs[i].ParameterOnFirstCurve;

                                    closestPtPairIndex = i;
                                }
                            }
                        }

                        if(closestPtPairIndex > -1)
                        {
                            XYZ firstCrvStart = firstCrv.GetEndPoint(0);

                            // The first curve is given as ending at the touch and the second as
                            // starting there, so getCrossPoint searches from the touch rather than
                            // from the pair's own ends.
                            XYZ firstCrvEnd = firstCrv.Evaluate(closesPtPairs[closestPtPairIndex].ParameterOnFirstCurve, false);

                            XYZ secondCrvStart = secondCrv.Evaluate(closesPtPairs[closestPtPairIndex].ParameterOnSecondCurve, false);

                            XYZ secondCrvEnd = secondCrv.GetEndPoint(1);


                            XYZ crossPoint = getCrossPoint(firstCrv, secondCrv, firstCrvStart, firstCrvEnd, secondCrvStart, secondCrvEnd, false);

                            if (crossPoint != null)
                            {
                                curves[firstCurveIndex].CurveTrf = adjustCurve(curves[firstCurveIndex].CurveTrf, crossPoint, true);

                                // firstCrv is refreshed so that later comparisons for this first
                                // curve use the trimmed version.
                                firstCrv = curves[firstCurveIndex].CurveTrf;

                                curves[secondCurveIndex].CurveTrf = adjustCurve(curves[secondCurveIndex].CurveTrf, crossPoint, false);

                                bool removed = false;

                                // For curves A, B, C, D where D touches A, C and then B are
                                // removed, leaving A then D with secondCurveIndex on D; continue
                                // re-checks that now adjacent pair without decrementing.
                                while (secondCurveIndex - 1 > firstCurveIndex)
                                {
                                    curves.RemoveAt(secondCurveIndex - 1);

                                    removed = true;

                                    secondCurveIndex--;
                                }

                                if (removed)
                                {
                                    continue;
                                }
                            }
                        }
                    }

                    secondCurveIndex--;
                }

            }

            return curves;
        }

        /// <summary>
        /// Splits an intersection curve into runs of consecutive samples that pass the offset test
        /// and returns each run as a spline through the samples themselves, not their offsets. A
        /// line is returned whole as one portion. Returns null when the curve is null, has no
        /// samples or yields no portion.
        /// </summary>
        private List<Curve> getOffsetablePortions(IntersectionInfo info)
        {
            if (info.CurveTrf == null)
            {
                return null;
            }

            Line containerCurveLine = info.CurveTrf as Line;

            if (containerCurveLine != null)
            {
                return new List<Curve> { info.CurveTrf };
            }

            // DebugModes.TesselateSamplePoints chooses between the curve's tessellation and
            // ExtractSamplePoints as the sample source.
            List<XYZ> offsetableCurveTrfControlPoints = DebugModes.TesselateSamplePoints()? info.CurveTrf.Tessellate().ToList(): CurveUtils.ExtractSamplePoints(info.CurveTrf); 

            if (offsetableCurveTrfControlPoints == null || offsetableCurveTrfControlPoints.Count==0)
            {
                return null;
            }

            List<Curve> portions= new List<Curve>();

            bool InitialValue = true;

            List<XYZ> offsetedPointsList = new List<XYZ>();

            for (int i = 0; i < offsetableCurveTrfControlPoints.Count; i++)
            {
                IntersectionResult offsetableCurveTrfProject = info.CurveTrf.Project(offsetableCurveTrfControlPoints[i]);

                if (offsetableCurveTrfProject != null)
                {
                    Transform offsetableCurveDerivatives = info.CurveTrf.ComputeDerivatives(offsetableCurveTrfProject.Parameter, false);

                    // A sample without a first derivative is skipped without changing the current
                    // run.
                    if (offsetableCurveDerivatives != null && offsetableCurveDerivatives.BasisX != null && !offsetableCurveDerivatives.BasisX.IsZeroLength())
                    {
                        bool check = false;

                        // Where the second derivative vanishes the curve is locally straight, and
                        // the sample passes.
                        if (offsetableCurveDerivatives.BasisY == null || offsetableCurveDerivatives.BasisY.IsZeroLength())
                        {
                            check = true;
                        }
                        else
                        {
                            XYZ pointToOffset = offsetableCurveTrfControlPoints[i];

                            if (i == 0)
                            {
                                pointToOffset = info.CurveTrf.Evaluate(1e-06, true);

                            }

                            if (i == offsetableCurveTrfControlPoints.Count - 1)
                            {
                                pointToOffset = info.CurveTrf.Evaluate(0.999999, true);

                            }

                            bool invalidOffset= false;
                            bool onBothFacesExtents = false;

                            // Only the first estimate from BasicManifoldPointOffset is used here,
                            // not the refinement in getOffsetedPoint.
                            XYZ offsetedPoint = BasicManifoldPointOffset(pointToOffset, info, out _, out _, out invalidOffset, out onBothFacesExtents);
                            // A sample that cannot be offset is skipped without ending the run; on
                            // the last sample, the collected run is also written out here.
                            if (offsetedPoint == null)
                            {
                                if (i == offsetableCurveTrfControlPoints.Count - 1)
                                {
                                    Curve lastPortion = FreeFormCurveUtils.CreateSpline(offsetedPointsList);

                                    if (lastPortion != null)
                                    {
                                        portions.Add(lastPortion);
                                    }
                                }

                                continue;
                            }

                            // pointShift lies one curvature radius along the unit second
                            // derivative. The sample passes when the dot product of
                            // sample-to-offset and offset-to-pointShift is not zero for IsZero;
                            // perpendicular vectors, or an offset point equal to the sample or to
                            // pointShift, fail.
                            double curvatureRadius = getCurvatureRadius(offsetableCurveDerivatives.BasisX, offsetableCurveDerivatives.BasisY);

                            XYZ pointShift = pointToOffset + offsetableCurveDerivatives.BasisY.Normalize().Multiply(curvatureRadius);

                            check = !DoubleUtils.IsZero((offsetedPoint-pointToOffset).DotProduct(pointShift - offsetedPoint));

                        }

                        // A change of test result closes the current run: its points become a
                        // portion if CreateSpline returns one, and the list starts over. Since
                        // InitialValue starts true, a failing first sample closes an empty run.
                        if (InitialValue != check)
                        {
                            Curve newOffsetedPortion = FreeFormCurveUtils.CreateSpline(offsetedPointsList);

                            if (newOffsetedPortion != null)
                            {
                                portions.Add(newOffsetedPortion);
                            }

                            offsetedPointsList.Clear();
                        }

                        if (check)
                        {
                            // Only passing samples are collected, stored as the input sample
                            // rather than the nudged end point or its offset; GetOffsetCurve does
                            // the offset later.
                            offsetedPointsList.Add(offsetableCurveTrfControlPoints[i]);
                        }

                        InitialValue = check;
                    }
                }

                // The last sample writes out whatever run is left as the final portion.
                if (i == offsetableCurveTrfControlPoints.Count - 1)
                {
                    Curve newOffsetedPortion = FreeFormCurveUtils.CreateSpline(offsetedPointsList);
                    
                    if (newOffsetedPortion != null)
                    {
                        portions.Add(newOffsetedPortion);
                    }
                }
            }
           
            // Returns null rather than an empty list, which Generate reads as no portions for that
            // intersection.
            if (portions.Count > 0)
            {
                return portions;
            }

            return null;
        }

        /// <summary>
        /// Radius of curvature from the X and Y components of the first and second derivatives,
        /// (x'² + y'²)^(3/2) / |x'y'' − x''y'|, so it measures the curve's projection onto the XY
        /// plane. For a circle of radius 2 at angle 0, derivatives (0, 2) and (−2, 0) give 8 / 4 =
        /// 2. A zero denominator gives double.MaxValue, and the result is never negative.
        /// </summary>
        public static double getCurvatureRadius(XYZ firstDerivative, XYZ secondDerivative)
        {
            double numerator = Math.Sqrt(Math.Pow(firstDerivative.X * firstDerivative.X + firstDerivative.Y * firstDerivative.Y, 3.0));
            double denominator = Math.Abs(firstDerivative.X * secondDerivative.Y - secondDerivative.X * firstDerivative.Y);
            if (DoubleUtils.IsZero(denominator))
            {
                return double.MaxValue;
            }
            return numerator / denominator;
        }
    }
}
