/*
 * Computes the bar centerlines of a rebar set that is laid along a chosen run of edges of another,
 * target rebar, and supplies the custom handles that define and edit that set. GenerateCurves
 * reads the edges from the constraint on the definition handle, checks them and then takes one of
 * three paths. Spiral and lapped-circle targets are handled on offset circles. Any other target
 * has its centerlines grouped per bar position, offset, cut back at the set ends, given points at
 * corners and then interior points by layout rule, and finally joined point by point across
 * positions into Hermite splines. The two diameter fields are set early in GenerateCurves and read
 * by the placement helpers, so those helpers only give correct clearances after that step.
 * TrimExtendCurves post-processes the produced bars and resets their termination normals, while
 * GetCustomHandles, GetCustomHandleName and GetHandlesPosition register, name and place the
 * handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Runtime.CompilerServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Structure;

using ReinforcementUtilities;
using Resources = FreeFormRebar.Properties.Resources;
using Autodesk.Revit.Exceptions;

namespace FreeFormRebar
{
    /// <summary>
    /// Rebar update server: the host calls GenerateCurves to build bar geometry, TrimExtendCurves
    /// to adjust it afterwards, and the handle methods to expose and place the definition,
    /// start-of-set, end-of-set and first-bar start and end handles. The instance carries the two
    /// diameter fields between helper calls made during one GenerateCurves run, so helpers that
    /// read them depend on GenerateCurves having set them first.
    /// </summary>
    public class RebarMorphedServer : IRebarUpdateServer
    {
        /// <summary>
        /// Model diameter of the bars being computed, taken from their bar type in GenerateCurves;
        /// half of it is the clearance of a computed bar, and it is also the pitch addition for
        /// minimum clear spacing and the padding used to turn a single spline point into two.
        /// </summary>
        private double RebarToComputeDiameter;
        /// <summary>
        /// Model diameter of the target bars; added to half the computed diameter it gives the
        /// centre-to-centre distance of two touching bars, used when points are pushed off fillets
        /// and corners.
        /// </summary>
        private double RebarTargetDiameter;

        /// <summary>
        /// Returns true after adding one geometry per output bar to curvesData, or false after
        /// returnError has written a message (possibly empty) into the update data. The order
        /// matters: validate the target, read diameters, branch for spiral or lapped targets, build
        /// per-position segment data, cut set ends, place corner points, place interior points,
        /// then build splines and set termination normals.
        /// </summary>
        public bool GenerateCurves(RebarCurvesData curvesData)
        {
            RebarUpdateCurvesData rebarUpdateCurvesData = curvesData.GetRebarUpdateCurvesData();

            Document doc = rebarUpdateCurvesData.GetDocument();

            // The rebar being recomputed is looked up from the update data; if the id does not
            // give a Rebar the call fails with an empty message.
            Rebar rebarToCompute = doc.GetElement(rebarUpdateCurvesData.GetRebarId()) as Rebar;
            if (rebarToCompute == null)
            {
                return returnError(rebarUpdateCurvesData, "");
            }

            // Check to avoid too many bar errors
            if (rebarToCompute.LayoutRule == RebarLayoutRule.FixedNumber || 
                rebarToCompute.LayoutRule == RebarLayoutRule.NumberWithSpacing)
            {
                // Only these two layouts know their bar count in advance, so the limit is checked
                // here; the other layouts test the same 1002 limit, or 1001 spacings, when their
                // points are generated.
                if (rebarToCompute.NumberOfBarPositions >= 1002)
                {
                    return returnError(rebarUpdateCurvesData, Resources.string_too_many_bars);
                }
            }

            // Edge properties come from the preferred constraint on the definition handle; the
            // list is empty when that handle or its constraint is missing, which later leads to
            // the pass-through branch.
            IList<ConstraintToRebarEdgeProperties> targetBarSegments = GetTargetBarSegments(rebarToCompute);
            bool hasMultipleTargets = false;
            bool hasConsecutiveTargetSegments = true;
            // All edges have to belong to one target rebar and form an unbroken run of edge
            // indexes, otherwise one of the two flags is set and the call stops with the matching
            // message.
            ElementId targetBarId = getTargetBarId(targetBarSegments, out hasMultipleTargets, out hasConsecutiveTargetSegments);
            if (hasMultipleTargets)
            {
                return returnError(rebarUpdateCurvesData, Resources.string_too_many_targets);
            }
            if (!hasConsecutiveTargetSegments)
            {
                return returnError(rebarUpdateCurvesData, Resources.string_shoudl_have_consecutinve_segments);
            }

            // With no edges the id is InvalidElementId; whenever no Rebar comes back the set is
            // not yet tied to a target and the input centerlines are returned unchanged.
            Rebar rebarTarget = doc.GetElement(targetBarId) as Rebar;

            if (rebarTarget == null)
            {
                // Just copy the centerlines of input bar
                for (int i = 0; i < rebarUpdateCurvesData.GetNumberOfBars(); i++)
                {
                    curvesData.AddBarGeometry(rebarUpdateCurvesData.GetBarGeometry(i));
                    rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(0, i, rebarUpdateCurvesData.GetTerminationPlaneNormalForBarIdx(0, i));
                    rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(1, i, rebarUpdateCurvesData.GetTerminationPlaneNormalForBarIdx(1, i));
                }
                return true;
            }

            RebarFreeFormAccessor ffa = rebarToCompute.GetFreeFormAccessor();

            // The target has to be accepted by the free-form accessor as a rebar that morphed bars
            // may be distributed through; otherwise the call fails with the invalid-target
            // message.
            if (!RebarFreeFormAccessor.IsValidRebarTargetForMorphedRebar(rebarTarget))
            {
                return returnError(rebarUpdateCurvesData, Resources.string_invalid_bar_to_distribute_through);
            }
        
            // Extract bar diameters
            RebarBarType RebarBarTypeToCompute = rebarToCompute.Document.GetElement(rebarToCompute.GetTypeId()) as RebarBarType;
            if (RebarBarTypeToCompute != null)
            {
                RebarToComputeDiameter = RebarBarTypeToCompute.BarModelDiameter;
            }
            RebarBarType RebarBarTypeTarget = rebarTarget.Document.GetElement(rebarTarget.GetTypeId()) as RebarBarType;
            if (RebarBarTypeTarget != null)
            {
                RebarTargetDiameter = RebarBarTypeTarget.BarModelDiameter;
            }
            // Centre-to-centre distance of a computed bar resting on a target bar, e.g. diameters
            // 12 and 16 give 6 + 8 = 14; every offset away from the target adds this value.
            double offsetForClearBar = RebarToComputeDiameter / 2 + RebarTargetDiameter / 2;

            // Spiral and lapped-circle targets skip the segment pipeline and build their bars
            // straight from offset circles, each path adding its own geometry and termination
            // normals.
            if (ReinfUtilitiesWrapper.isSpiral(rebarTarget))
            {
                return computeBarsForSpiral(targetBarSegments, curvesData, rebarToCompute, rebarTarget, offsetForClearBar);
            }

            if (ReinfUtilitiesWrapper.isLappedCircle(rebarTarget))
            {
                return computeBarsForLappedCircle(targetBarSegments, curvesData, rebarToCompute, rebarTarget, offsetForClearBar);
            }

            // Either every position of the target or only its first and last, depending on how the
            // target's bars vary; each chosen index gives one list of segment data and one point
            // per output bar.
            List<int> barIndexes = getBarIndexes(rebarTarget);

            List<List<BarSegmentData>> allBarsSegmentsData = new List<List<BarSegmentData>>();
            // barPlaneNorm is written by each getBarSegmentsData call through its out argument, so
            // after the loop it holds the value from the last processed position.
            XYZ barPlaneNorm = new XYZ();

            // Check if shape driven rebar to see if bends are in a plane.
            Plane cutSketchPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            // For a free-form target whose bars all lie in one plane, getBarSegmentsData
            // translates the reinforced segments along the plane normal itself before the general
            // in-plane offsetting is applied.
            bool isFFRWithAllBarsInSamePlane = ReinfUtilitiesWrapper.IsRebarFreeFromWithAllBarsInSamePlane(rebarTarget, out cutSketchPlane);
            if (isFFRWithAllBarsInSamePlane)
            {
                barPlaneNorm = cutSketchPlane.Normal;
            }

            string strErr = "";
            // -1 means no count recorded yet; the first call stores its centerline count and later
            // positions with a different count fail, because points are later paired across
            // positions by index.
            int nbOfCenterlines = -1;
            for (int i = 0; i < barIndexes.Count; i++)
            {
                // Builds the offset, grouped segments of one target position; a null result stops
                // the whole call with the message returned in strErr.
                List<BarSegmentData> barSegmentsData = getBarSegmentsData(rebarTarget, barIndexes[i], targetBarSegments, 
                    isFFRWithAllBarsInSamePlane, offsetForClearBar, true, ref nbOfCenterlines, out barPlaneNorm, out strErr);
                if (barSegmentsData == null)
                {
                    return returnError(rebarUpdateCurvesData, strErr);
                }
                allBarsSegmentsData.Add(barSegmentsData);
            }

            // adjustSetEnds trims or extends the first and last curves of every position by the
            // start-of-set and end-of-set handle distances; it can also return new zero-distance
            // constraints for handles that had none.
            RebarConstraint newConstraintAtStart, newConstraintAtEnd;
            newConstraintAtStart = newConstraintAtEnd = null;
            string strErr2;
            if (!adjustSetEnds(rebarToCompute, ref allBarsSegmentsData, out strErr2, out newConstraintAtStart, out newConstraintAtEnd))
            {
                return returnError(rebarUpdateCurvesData, strErr2);
            }

            // New constraints are handed to curvesData so the set-end handles get a constraint to
            // a custom target from now on.
            if (newConstraintAtStart != null)
            {
                ReinfUtilitiesWrapper.SetNewConstraint(newConstraintAtStart, curvesData);
            }
            if (newConstraintAtEnd != null)
            {
                ReinfUtilitiesWrapper.SetNewConstraint(newConstraintAtEnd, curvesData);
            }

            // Corner points are placed first; for Single and FixedNumber layouts they may already
            // supply every bar, which is reported through allBarsWerePlaced, and nbOfPlacedBars
            // feeds the fixed-number split of the remaining points.
            bool allBarsWerePlaced = false;
            int nbOfPlacedBars = 0;
            placePointsOnSegmentsEnds(rebarToCompute, rebarTarget, barPlaneNorm, ref allBarsSegmentsData, ref allBarsWerePlaced, ref nbOfPlacedBars);

            if (!allBarsWerePlaced)
            {
                IList<Curve> distributionPath = null;
                // Interior points are added by layout rule; only the custom-spacing and
                // number-with-spacing path returns a distribution path, which then replaces the
                // one the host would use.
                placeInteriorPoints(rebarToCompute, nbOfPlacedBars, ref allBarsSegmentsData, out strErr, out distributionPath);
                if (strErr != "")
                {
                    return returnError(rebarUpdateCurvesData, strErr);
                }
                if (distributionPath != null)
                {
                    curvesData.SetDistributionPath(distributionPath);
                }
            }

            if (allBarsSegmentsData.Count == 0)
            {
                return returnError(rebarUpdateCurvesData, "");
            }

            // Whether the contour closes is decided from the first position only and applied to
            // every position when the end corner point is added.
            bool isClosedContour = RebarMorphedServer.isClosedContour(allBarsSegmentsData[0]);
            // Make new Hermite splines for each offset out from BarSegmentsData
            List<List<XYZ>> splinePoints = new List<List<XYZ>>();
            for (int i = 0; i < allBarsSegmentsData.Count; i++)
            {
                List<XYZ> spline = new List<XYZ>();
                for (int j = 0; j < allBarsSegmentsData[0].Count; j++)
                {
                    // Termination normals are set per output bar: the first target position gives
                    // the start normal (end 0) and the last position gives the end normal (end 1),
                    // indexed by the point's place in the list.
                    if (allBarsSegmentsData[i][j].PntOnStartCorner != null)
                    {
                        spline.Add(allBarsSegmentsData[i][j].PntOnStartCorner);
                        if (i == 0)
                        {
                            rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(0, spline.Count - 1, allBarsSegmentsData[i][j].StartOffsetDir);
                        }
                        if (i == allBarsSegmentsData.Count - 1)
                        {
                            rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(1, spline.Count - 1, allBarsSegmentsData[i][j].StartOffsetDir);
                        }
                    }                    
                    for (int k = 0; k < allBarsSegmentsData[i][j].OtherPointsOnSegment.Count; k++)
                    {
                        spline.Add(allBarsSegmentsData[i][j].OtherPointsOnSegment[k]);
                        if (i == 0)
                        {
                            rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(0, spline.Count - 1, allBarsSegmentsData[i][j].OtherPointsOffsetDir[k]);
                        }
                        if (i == allBarsSegmentsData.Count - 1)
                        {
                            rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(1, spline.Count - 1, allBarsSegmentsData[i][j].OtherPointsOffsetDir[k]);
                        }
                    }
                    // The end corner is added once, after the last segment, and only for an open
                    // contour, because a closed contour's end corner is the same point as its
                    // start corner.
                    if (j == allBarsSegmentsData[0].Count - 1 && !isClosedContour && allBarsSegmentsData[i][j].PntOnEndCorner != null)
                    {
                        spline.Add(allBarsSegmentsData[i][j].PntOnEndCorner);
                        if (i == 0)
                        {
                            rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(0, spline.Count - 1, allBarsSegmentsData[i][j].EndOffsetDir);
                        }
                        if (i == allBarsSegmentsData.Count - 1)
                        {
                            rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(1, spline.Count - 1, allBarsSegmentsData[i][j].EndOffsetDir);
                        }
                    }
                }
                splinePoints.Add(spline);
            }

            // CreateSplines
            if (splinePoints.Count == 0)
            {
                return returnError(rebarUpdateCurvesData, "");
            }
            // Transposes the per-position point lists: output bar j runs through the j-th point of
            // every position in order; each position is expected to hold at least as many points
            // as the first.
            for (int j = 0; j < splinePoints[0].Count; j++)
            {
                List<XYZ> spline = new List<XYZ>();
                XYZ lastInterSplineVec = null;
                for (int i = 0; i < splinePoints.Count; i++)
                {
                    // From the third point on, a candidate is dropped when the step from the last
                    // kept point points against the previous step (negative dot product). E.g.
                    // kept points at heights 0 and 10 and a candidate at 8: step -2 against step
                    // +10 gives -20, so the candidate is skipped.
                    if (i >= 2) // there must be at least two points in line in this case
                    {
                        if (i == 2)
                        {
                            lastInterSplineVec = splinePoints[i - 1][j] - splinePoints[i - 2][j];
                        }
                        XYZ splineVec = splinePoints[i][j] - spline.Last();
                        if (MathComparisonUtils.IsLessThan(lastInterSplineVec.DotProduct(splineVec), 0))
                        {
                            // skip point because is making a point at a smaller interval than RebarToComputeDiameter
                            continue;
                        }
                        else
                        {
                            lastInterSplineVec = splinePoints[i][j] - spline.Last();
                        }
                    }
                    spline.Add(splinePoints[i][j]);
                }
                // A single point cannot make a Hermite spline, so it is replaced by two points one
                // computed diameter to either side along the bar plane normal, a segment twice the
                // diameter long centred on the original point.
                if (spline.Count == 1)
                {
                    spline.Add(spline[0] + barPlaneNorm * RebarToComputeDiameter);
                    spline[0] = spline[0] - barPlaneNorm * RebarToComputeDiameter;
                }
                try
                {
                    // Open spline with default tangents; if the points are rejected as
                    // inconsistent the call fails with an empty message instead of throwing.
                    HermiteSpline hs = HermiteSpline.Create(spline, false, new HermiteSplineTangents());
                    curvesData.AddBarGeometry([hs]);
                }
                catch (ArgumentsInconsistentException)
                {
                    return returnError(rebarUpdateCurvesData, "");
                }
            }

            return true;
        }

        /// <summary>
        /// Runs start then end; on failure both report the same message. The original first-curve
        /// lengths gathered at the start are handed to the end step so that a one-curve bar can be
        /// checked against its length from before trimming.
        /// </summary>
        bool adjustSetEnds(Rebar rebarToCompute, ref List<List<BarSegmentData>> allBarsSegmentsData, out string strErr, out RebarConstraint newConstraintAtStart, out RebarConstraint newConstraintAtEnd)
        {
            newConstraintAtStart = null;
            newConstraintAtEnd = null;
            strErr = "";
            IList<double> initialFirstSegmentsLengths = null;
            // Stops before the end step when the start cannot be trimmed or extended, so the end
            // never works on a half-adjusted set.
            if (!adjustStartOfSet(rebarToCompute, ref allBarsSegmentsData, out newConstraintAtStart, out initialFirstSegmentsLengths))
            {
                strErr = Resources.string_invalid_offset_for_start_or_end_of_set;
                return false;
            }
            if (!adjustEndOfSet(rebarToCompute, initialFirstSegmentsLengths, ref allBarsSegmentsData, out newConstraintAtEnd))
            {
                strErr = Resources.string_invalid_offset_for_start_or_end_of_set;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves the start of every position's first untrimmed curve by the start-of-set distance:
        /// positive trims inward, negative extends backward. Zero leaves all curves alone and
        /// returns null lengths. Only lines and arcs can be adjusted; any other curve type fails.
        /// </summary>
        bool adjustStartOfSet(Rebar rebarToCompute, ref List<List<BarSegmentData>> allBarsSegmentsData, out RebarConstraint newConstraint, out IList<double> initialFirstSegmentsLengths)
        {
            initialFirstSegmentsLengths = null;
            newConstraint = null;
            // The distance comes from the start-of-set handle's custom-target constraint;
            // newConstraint is set when that handle has no such constraint yet.
            double offsetAtStart = getSetEndOffset(rebarToCompute, 0, out newConstraint);

            if (MathComparisonUtils.IsAlmostZero(offsetAtStart))
            {
                return true;
            }
           
            initialFirstSegmentsLengths = new List<double>();
            // If we've offset, we have to trim any fillets
            foreach (List<BarSegmentData> barSegmentData in allBarsSegmentsData)
            {
                // The start fillet is dropped because the moved start point no longer sits at the
                // original bend.
                barSegmentData[0].StartFillet = null;

                Curve untrimmedStartCurve = barSegmentData[0].UntrimmedSegments.First();
                // A positive offset that leaves no more than the short-curve tolerance of the
                // first curve fails, e.g. a 100-long curve with offset 100 leaves 0.
                if (MathUtils.isStrictlyGreatherThan(offsetAtStart, 0) && MathComparisonUtils.IsLessThanOrAlmostEqual(untrimmedStartCurve.ApproximateLength - offsetAtStart, rebarToCompute.Document.Application.ShortCurveTolerance))
                {
                    initialFirstSegmentsLengths = null;
                    return false;
                }
                // The length from before this call is stored per position, in the same order as
                // allBarsSegmentsData, for the end-of-set check.
                initialFirstSegmentsLengths.Add(untrimmedStartCurve.ApproximateLength);

                Line line = untrimmedStartCurve as Line;
                if (line != null)
                {
                    // For a line the start moves along its unit direction: length 100 and offset
                    // 20 give a new start 20 in and length 80; offset -20 moves it 20 back and
                    // gives length 120.
                    XYZ ptStart = line.GetEndPoint(0);
                    XYZ ptEnd = line.GetEndPoint(1);
                    XYZ lineDir = line.Direction.Normalize();
                    ptStart = ptStart + lineDir * offsetAtStart;
                    Line offsetPortion = Line.CreateBound(ptStart, ptEnd);
                    barSegmentData[0].UntrimmedSegments[0] = offsetPortion;
                }
                else
                {
                    Arc arc = untrimmedStartCurve as Arc;
                    if (arc == null)
                    {
                        return false;
                    }

                    // ptEnd holds the arc's start point here, and tanAtStart the tangent there;
                    // both anchor the extension line.
                    XYZ ptEnd = arc.GetEndPoint(0);
                    XYZ tanAtStart = CurveUtils.getCurveTangent(arc, 0);

                    // A negative offset on an arc is met by a straight lead-in along the start
                    // tangent of length |offset|, ending at the arc start.
                    if (MathComparisonUtils.IsLessThan(offsetAtStart, 0))
                    {
                        XYZ tanDir = (arc.Center - ptEnd).Normalize();
                        XYZ newStartPt = ptEnd + tanAtStart * offsetAtStart;
                        Line tanLineOffset = Line.CreateBound(newStartPt, ptEnd);
                        // Every parallel list of the segment data receives an entry at index 0 so
                        // all stay aligned with UntrimmedSegments; idxOfTrimmedSegment gets -1
                        // because the lead-in has no counterpart in the trimmed curves, and offset
                        // and direction flag copy those of the arc.
                        barSegmentData[0].UntrimmedSegments.Insert(0, tanLineOffset.Clone());
                        barSegmentData[0].TrimmedSegments.Insert(0, tanLineOffset.Clone());
                        barSegmentData[0].InteriorDirections.Insert(0, tanDir);
                        barSegmentData[0].idxOfTrimmedSegment.Insert(0, -1);
                        barSegmentData[0].Offsets.Insert(0, barSegmentData[0].Offsets[0]);
                        barSegmentData[0].UseDefaultInteriorDirection.Insert(0, barSegmentData[0].UseDefaultInteriorDirection[0]);
                    }
                    else
                    {
                        // A positive offset cuts the arc by normalized parameter: arc length 50
                        // and offset 10 give 0.2, and the new arc runs from 0.2 to 1 through the
                        // point at (1 + 0.2) / 2 = 0.6.
                        double normParam = offsetAtStart / arc.ApproximateLength;
                        XYZ newPtStart = arc.Evaluate(normParam, true);
                        XYZ ptEndOfArc = arc.GetEndPoint(1);
                        XYZ midNewArc = arc.Evaluate((1.0 + normParam) / 2, true);
                        Arc newArc = Arc.Create(newPtStart, ptEndOfArc, midNewArc);
                        barSegmentData[0].UntrimmedSegments[0] = newArc;
                    }
                   
                }
            }
            
            return true;
        }

        /// <summary>
        /// Mirror of adjustStartOfSet for the last curve of each position's last segment data:
        /// positive distances trim its end, negative ones extend past it.
        /// </summary>
        bool adjustEndOfSet(Rebar rebarToCompute, IList<double> initialFirstSegmentsLengths, ref List<List<BarSegmentData>> allBarsSegmentsData, out RebarConstraint newConstraint)
        {
            newConstraint = null;
            // Same lookup as the start, for the end-of-set handle; a missing constraint is again
            // returned through newConstraint.
            double offsetAtEnd = getSetEndOffset(rebarToCompute, 1, out newConstraint);

            if (MathComparisonUtils.IsAlmostZero(offsetAtEnd))
            {
                return true;
            }

            // When the start stored lengths, there must be exactly one per position, since they
            // are read by position index below.
            if (initialFirstSegmentsLengths != null && allBarsSegmentsData.Count != initialFirstSegmentsLengths.Count)
            {
                return false;
            }

            // If we've offset, we have to trim any fillets
            for (int j = 0; j < allBarsSegmentsData.Count; j++)
            {
                List<BarSegmentData> barSegmentData = allBarsSegmentsData[j];
                // The end fillet is dropped because the moved end point no longer sits at the
                // original bend.
                barSegmentData[barSegmentData.Count-1].EndFillet = null;

                Curve untrimmedEndCurve = barSegmentData[barSegmentData.Count - 1].UntrimmedSegments.Last();
                if (MathUtils.isStrictlyGreatherThan(offsetAtEnd, 0))
                {
                    if (MathComparisonUtils.IsLessThanOrAlmostEqual(untrimmedEndCurve.ApproximateLength - offsetAtEnd, rebarToCompute.Document.Application.ShortCurveTolerance))
                    {
                        return false;
                    }
                    // For a position made of a single curve, the end offset is also measured
                    // against that curve's length from before the start adjustment.
                    if (initialFirstSegmentsLengths != null && barSegmentData.Count == 1 && barSegmentData[0].UntrimmedSegments.Count == 1 
                         && MathComparisonUtils.IsLessThanOrAlmostEqual(initialFirstSegmentsLengths[j] - offsetAtEnd, rebarToCompute.Document.Application.ShortCurveTolerance))
                    {
                        return false;
                    }
                }

                Line line = untrimmedEndCurve as Line;
                if (line != null)
                {
                    // The line end moves back along its direction: length 100 and offset 20 give
                    // an end 20 short of the original; a negative offset extends it.
                    XYZ ptStart = line.GetEndPoint(0);
                    XYZ ptEnd = line.GetEndPoint(1);
                    XYZ lineDir = line.Direction.Normalize();
                    ptEnd = ptEnd + (-lineDir * offsetAtEnd);
                    Line offsetPortion = Line.CreateBound(ptStart, ptEnd);
                    barSegmentData[barSegmentData.Count - 1].UntrimmedSegments[barSegmentData[barSegmentData.Count - 1].UntrimmedSegments.Count - 1] = offsetPortion;
                }                
                else
                {
                    Arc arc = untrimmedEndCurve as Arc;
                    if (arc == null)
                    {
                        return false;
                    }

                    // ptStart holds the arc's end point, where the extension or the cut is
                    // anchored.
                    XYZ ptStart = arc.GetEndPoint(1);
                    XYZ tanAtStart = CurveUtils.getCurveTangent(arc, 1);

                    // A negative end offset appends a straight line leaving the arc end along its
                    // end tangent for |offset|; all parallel lists receive a matching last entry,
                    // with -1 for the trimmed index.
                    if (MathComparisonUtils.IsLessThan(offsetAtEnd, 0))
                    {
                        XYZ tanDir = (arc.Center - ptStart).Normalize();
                        XYZ ptEnd = ptStart + (-1*tanAtStart) * offsetAtEnd;
                        Line tanLineOffset = Line.CreateBound(ptStart, ptEnd);
                        barSegmentData[barSegmentData.Count - 1].UntrimmedSegments.Add(tanLineOffset.Clone());
                        barSegmentData[barSegmentData.Count - 1].TrimmedSegments.Add(tanLineOffset.Clone());
                        barSegmentData[barSegmentData.Count - 1].InteriorDirections.Add(tanDir);
                        barSegmentData[barSegmentData.Count - 1].idxOfTrimmedSegment.Add(-1);
                        barSegmentData[barSegmentData.Count - 1].Offsets.Add(barSegmentData[barSegmentData.Count - 1].Offsets.Last());
                        barSegmentData[barSegmentData.Count - 1].UseDefaultInteriorDirection.Add(barSegmentData[barSegmentData.Count - 1].UseDefaultInteriorDirection.Last());
                    }
                    else
                    {
                        // Keeps the arc from 0 to (L - offset) / L: L = 50 and offset 10 give 0.8,
                        // with the middle point taken at 0.4.
                        double arcLen = arc.ApproximateLength;
                        double normParam = (arcLen - offsetAtEnd) / arcLen;
                        XYZ newPtStart = arc.Evaluate(normParam, true);
                        XYZ ptEndOfArc = arc.GetEndPoint(0);
                        XYZ midNewArc = arc.Evaluate(normParam / 2, true);
                        Arc newArc = Arc.Create(ptEndOfArc, newPtStart, midNewArc);
                        barSegmentData[barSegmentData.Count - 1].UntrimmedSegments[barSegmentData[barSegmentData.Count - 1].UntrimmedSegments.Count - 1] = newArc;
                    }
                    
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the element Id only if all target edges come from the same handle of the same rebar. Otherwise returns invalid element id
        /// </summary>
        ElementId getTargetBarId(IList<ConstraintToRebarEdgeProperties> targetBarSegments, out bool hasMultipleTargets, out bool hasConsecutiveSegments)
        {
            // Starts from "one target, consecutive edges"; an empty or null list returns
            // InvalidElementId with both flags in that state, which the caller treats as no
            // target.
            hasMultipleTargets = false;
            hasConsecutiveSegments = true;
            if (targetBarSegments == null || targetBarSegments.Count == 0)
            {
                return ElementId.InvalidElementId;
            }

            List<int> targetMFEdgeIdx = new List<int>();

            // The first edge's rebar is the reference; the first edge from any other rebar sets
            // hasMultipleTargets and stops.
            ElementId targetBarId = targetBarSegments[0].GetTargetRebarEdge().TargetRebarId;
            for (int i = 0; i < targetBarSegments.Count; i++)
            {
                if (targetBarSegments[i].GetTargetRebarEdge().TargetRebarId != targetBarId)
                {
                    hasMultipleTargets = true;
                    return ElementId.InvalidElementId;
                }
                targetMFEdgeIdx.Add(targetBarSegments[i].GetTargetRebarEdge().TargetEdgeIndex);
            }

            // sort indexes
            targetMFEdgeIdx.Sort((int x, int y) => { return x.CompareTo(y); });

            // Adjacent sorted indexes have to differ by exactly one: {3, 1, 2} passes as 1, 2, 3,
            // while {1, 3} and a repeated index such as {2, 2} clear hasConsecutiveSegments.
            for (int i = 0; i < targetMFEdgeIdx.Count - 1; i++)
            {
                if (targetMFEdgeIdx[i] + 1 != targetMFEdgeIdx[i + 1])
                {
                    hasConsecutiveSegments = false;
                    break;
                }
            }

            return targetBarId;
        }

        /// <summary>
        /// Reads the edges the definition handle is constrained to: first custom handle tagged as
        /// the definition handle, its preferred constraint, and that constraint's edge properties;
        /// each missing step returns an empty list.
        /// </summary>
        IList<ConstraintToRebarEdgeProperties> GetTargetBarSegments(Rebar rebarToCompute)
        {
            RebarConstraintsManager cManager = rebarToCompute.GetRebarConstraintsManager();
            if (cManager == null)
            {
                return new List<ConstraintToRebarEdgeProperties>();
            }

            IList<RebarConstrainedHandle> constrainedHandles = cManager.GetAllConstrainedHandles();
            RebarConstrainedHandle firstCustomHandle = constrainedHandles.FirstOrDefault(handle => handle.GetHandleType() == RebarHandleType.Custom && handle.GetCustomHandleTag() == (int)CustomHandleTag.DefinitionHandle);
            if (firstCustomHandle == null)
            { // this rebar is not a Morphed Rebar server
                return new List<ConstraintToRebarEdgeProperties>();
            }

            RebarConstraint  constraintAtFirstHandle = cManager.GetPreferredConstraintOnHandle(firstCustomHandle);
            if (constraintAtFirstHandle == null)
            {
                return new List<ConstraintToRebarEdgeProperties>();
            }

            return constraintAtFirstHandle.GetConstraintToRebarEdgeProperties();
        }
        /// <summary>
        /// Names the three custom handles by tag; any other tag is left without a name, yet the
        /// call still reports success.
        /// </summary>
        public bool GetCustomHandleName(RebarHandleNameData handleNameData)
        {
            if (handleNameData.GetCustomHandleTag() == (int)CustomHandleTag.DefinitionHandle)
            {
                handleNameData.SetCustomHandleName(Resources.string_definition_handle);
            }
            if (handleNameData.GetCustomHandleTag() == (int)CustomHandleTag.StartOfSetHandle)
            {
                handleNameData.SetCustomHandleName(Resources.string_start_of_set_handle);
            }
            if (handleNameData.GetCustomHandleTag() == (int)CustomHandleTag.EndOfSetHandle)
            {
                handleNameData.SetCustomHandleName(Resources.string_end_of_set_handle);
            }
            return true;
        }
        /// <summary>
        /// Registers the three custom handles, each with its behaviour object (0 and 1 select start
        /// and end), adds start and end behaviours to the tags held in StartHandle and EndHandle,
        /// and makes those two tags the bar's start and end handles.
        /// </summary>
        public bool GetCustomHandles(RebarHandlesData handlesInfoData)
        {
            handlesInfoData.AddCustomHandle((int)CustomHandleTag.DefinitionHandle);
            CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, (int)CustomHandleTag.DefinitionHandle, new MorphedOtherRebarConstraintImpl());
            handlesInfoData.AddCustomHandle((int)CustomHandleTag.StartOfSetHandle);
            CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, (int)CustomHandleTag.StartOfSetHandle, new MorphedEndOfSetImpl(0));
            handlesInfoData.AddCustomHandle((int)CustomHandleTag.EndOfSetHandle);
            CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, (int)CustomHandleTag.EndOfSetHandle, new MorphedEndOfSetImpl(1));
            CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, StartHandle, new MorphedStartEndOfBarImpl(0));
            CustomHandleBehaviorWrapper.AddCustomHandleBehavior(handlesInfoData, EndHandle, new MorphedStartEndOfBarImpl(1));
            handlesInfoData.SetStartHandle(StartHandle);
            handlesInfoData.SetEndHandle(EndHandle);
            return true;
        }
        public string GetDescription()
        {
            return "External server that calculates Morphed reinforcement";
        }

        /// <summary>
        /// Places the handles in the given view. The definition handle is placed while the target
        /// is unknown or its edges can still be edited; the set-end handles only once a target
        /// exists and it is neither a spiral nor a lapped circle; the first-bar start and end
        /// handles only when the view cuts no set ends.
        /// </summary>
        public bool GetHandlesPosition(RebarHandlePositionData data)
        {
            Rebar rebar = data.GetRebarElement();

            XYZ pntStart, pntEnd, pntMiddle;
            pntStart = pntEnd = pntMiddle = null;
            // Points where the view's cut plane crosses the first bar, the last bar, and the
            // middle of all crossings; the flag is false when there is no cut plane or an end bar
            // is not cut.
            bool foundBarCuttingPoints = getCuttingPointsForSetEnds(rebar, data, out pntStart, out pntEnd, out pntMiddle);

            // A target counts as already computed when the definition constraint points at an
            // existing Rebar.
            bool alreadyComputed = getTargetRebar(rebar) != null;

            if (hasEditableConstraintsForTargetEdges(rebar) || !alreadyComputed)
            {
                // Morphed constraint handle
                if (foundBarCuttingPoints && pntMiddle != null)
                {
                    data.SetPosition((int)CustomHandleTag.DefinitionHandle, pntMiddle);
                }
                else
                {
                    // Fallback position for the definition handle: centre of the box around the
                    // start, middle and end points of every curve of every bar.
                    BoundingBox bBox = new BoundingBox();
                    int nbBars = data.GetNumberOfBars();
                    for (int i = 0; i < nbBars; i++)
                    {
                        IList<Curve> barGeometry = data.GetBarGeometry(i);
                        foreach (Curve c in barGeometry)
                        {
                            bBox.AddPoint(c.Evaluate(0, true));
                            bBox.AddPoint(c.Evaluate(0.5, true));
                            bBox.AddPoint(c.Evaluate(1, true));
                        }
                    }
                    XYZ midPoint = bBox.Min + (bBox.Max - bBox.Min) / 2;
                    data.SetPosition((int)CustomHandleTag.DefinitionHandle, midPoint);
                }
            }

            // Without a target only the definition handle exists, so nothing else is placed.
            if (!alreadyComputed)
            {
                return true;
            }

            XYZ ptOnFirstBarOfSet = null;
            // Set Of End Handle
            Rebar rebarTargetTmp = getTargetRebar(rebar);
            if (rebarTargetTmp == null || (!ReinfUtilitiesWrapper.isLappedCircle(rebarTargetTmp) && !ReinfUtilitiesWrapper.isSpiral(rebarTargetTmp)))
            {
                // k = 0 places the start-of-set handle and k = 1 the end-of-set handle; cut points
                // are used when found, otherwise the middle of the first or last bar.
                for (int k = 0; k < 2; k++) // once for start handle once for end handle
                {
                    if (foundBarCuttingPoints && k == 0 && pntStart != null)
                    {
                        data.SetPosition((int)CustomHandleTag.StartOfSetHandle, pntStart);
                        ptOnFirstBarOfSet = pntStart;
                        continue;
                    }
                    if (foundBarCuttingPoints && k == 1 && pntEnd != null)
                    {
                        data.SetPosition((int)CustomHandleTag.EndOfSetHandle, pntEnd);
                        continue;
                    }

                    // A set of one bar gets no end-of-set handle.
                    if (k == 1 && data.GetNumberOfBars() == 1)
                    {
                        continue;
                    }

                    // Layouts whose bar count is fixed in advance get no end-of-set handle, since
                    // the set end is not dragged there.
                    if (k == 1)
                    { // skip end of set if layout by number with spacing or custom spacing with predefined number of bars
                        if (rebar.LayoutRule == Autodesk.Revit.DB.Structure.RebarLayoutRule.NumberWithSpacing ||
                            (rebar.LayoutRule == Autodesk.Revit.DB.Structure.RebarLayoutRule.CustomSpacing && rebar.IsCustomSpacingWithPredefinedNumberOfBars()))
                        {
                            continue;
                        }
                    }


                    IList<Curve> barGeometry = data.GetBarGeometry(k == 0 ? 0 : data.GetNumberOfBars() - 1);
                    if (barGeometry == null || barGeometry.Count == 0)
                    {
                        continue;
                    }

                    // Fallback spot is the point at normalized parameter 0.5 along the whole curve
                    // chain of that bar.
                    XYZ barPto = FreeFormCurveUtils.Evaluate(barGeometry, 0.5);
                    if (k == 0)
                    {
                        data.SetPosition((int)CustomHandleTag.StartOfSetHandle, barPto);
                        ptOnFirstBarOfSet = barPto;
                    }
                    else
                    {
                        data.SetPosition((int)CustomHandleTag.EndOfSetHandle, barPto);
                    }
                 }
            }

            if (!foundBarCuttingPoints)
            {
                // Start and end constraint handles
                int firstExistingBar = 0;
                // Finds the first position that holds a bar; if none does, the index ends equal to
                // NumberOfBarPositions and that index is passed on to GetBarGeometry.
                for (firstExistingBar = 0; firstExistingBar < rebar.NumberOfBarPositions; firstExistingBar++)
                {
                    if (rebar.DoesBarExistAtPosition(firstExistingBar))
                    {
                        break;
                    }
                }

                IList<Curve> barGeometryFirst = data.GetBarGeometry(firstExistingBar);
                if (barGeometryFirst == null ||  barGeometryFirst.Count == 0)
                {
                    return true;
                }

                XYZ firstPto = barGeometryFirst[0].Evaluate(0, true);
                XYZ lastPto = barGeometryFirst[barGeometryFirst.Count - 1].Evaluate(1, true);

                // In non-3D views, with the first position present and a start-of-set handle
                // already placed, a bar-end handle is shown only when its projection onto the view
                // plane lies more than one bar diameter from that handle, so the two do not sit on
                // top of each other.
                if (ptOnFirstBarOfSet != null && firstExistingBar == 0 && data.GetView().ViewType != ViewType.ThreeD)
                {
                    // Display start (end) point of the first bar unless it is almost on the start of set handle

                    RebarBarType rebarBarType = rebar.Document.GetElement(rebar.GetTypeId()) as RebarBarType;
                    // A rebar without a bar type makes the whole positioning call fail.
                    if (rebarBarType == null)
                    {
                        return false;
                    }
                    Plane view = Plane.CreateByNormalAndOrigin(data.GetView().ViewDirection, ptOnFirstBarOfSet);
                    XYZ projectedFirstPto = MathUtils.ProjectPoint(view, firstPto);
                    if (MathComparisonUtils.IsGreaterThan(projectedFirstPto.DistanceTo(ptOnFirstBarOfSet), rebarBarType.BarModelDiameter))
                    {
                        data.SetPosition(StartHandle, firstPto);
                    }
                    XYZ projectedLastPto = MathUtils.ProjectPoint(view, lastPto);
                    if (MathComparisonUtils.IsGreaterThan(projectedLastPto.DistanceTo(ptOnFirstBarOfSet), rebarBarType.BarModelDiameter))
                    {
                        data.SetPosition(EndHandle, lastPto);
                    }
                }
                else
                {
                    data.SetPosition(StartHandle, firstPto);
                    data.SetPosition(EndHandle, lastPto);
                }
                                
            }

            return true;
        }

        /// <summary>
        /// Returns the location where the first bar and last bar of a set will be cut on a given view plane
        /// </summary>
        bool getCuttingPointsForSetEnds(Rebar rebar, RebarHandlePositionData data, out XYZ pntStart, out XYZ pntEnd, out XYZ pntMiddle)
        {
            // All three outputs start null; false means no usable cut plane or an end bar not cut,
            // and the caller then places handles from bar geometry.
            pntStart = pntEnd = pntMiddle = null;

            Plane cuttingPlane = ReinfUtilitiesWrapper.GetViewCutPlane(data.GetView());

            if (cuttingPlane == null)
            {
                return false;
            }

            // Each bar's first crossing with the plane is projected onto the plane so all handle
            // points lie in it.
            int nbOfBars = data.GetNumberOfBars();

            Autodesk.Revit.DB.Outline outlineOfPts = null;
            for (int barIdx = 0; barIdx < nbOfBars; barIdx++)
            {
                IList<Curve> bar = data.GetBarGeometry(barIdx);
                if (bar == null || bar.Count == 0)
                {
                    continue;
                }
                XYZ intPt = intersectBarWithPlane(bar, cuttingPlane);
                if (intPt != null)
                {
                    intPt = MathUtils.ProjectPoint(cuttingPlane, intPt);
                }
                // handle first and last bar cutting points
                if (barIdx == 0 || barIdx == nbOfBars - 1)
                {
                    if (intPt == null)
                    {
                        return false;
                    }
                    if (barIdx == 0)
                    {
                        pntStart = intPt;
                    }
                    if (barIdx == nbOfBars - 1)
                    {
                        pntEnd = intPt;
                    }
                }

                // keep outlineOfPts to compute the middle handle constraint location later
                if (intPt == null)
                {
                    outlineOfPts = null;
                    continue;
                }
                if (outlineOfPts == null)
                {
                    if (barIdx == 0)
                    {
                        outlineOfPts = new Autodesk.Revit.DB.Outline(intPt, intPt);
                    }
                }
                else
                {
                    outlineOfPts.AddPoint(intPt);
                }
            }
            if (outlineOfPts != null)
            {
                // The middle handle point is the centre of the box spanned by all crossing points.
                pntMiddle = outlineOfPts.MinimumPoint + (outlineOfPts.MaximumPoint - outlineOfPts.MinimumPoint)/ 2;
            }

            return true;
        }

        /// <summary>
        /// Returns the first intersection of the bar curves with the plane
        /// </summary>
        XYZ intersectBarWithPlane(IList<Curve> barCurves, Plane plane)
        {
            // The curves are tried in order and the first curve with any crossing gives the
            // result; no crossing at all gives null.
            foreach (Curve c in barCurves)
            {
                List<XYZ> res = FreeFormCurveUtils.IntersectWithCurve(plane, c, DoubleUtils.GetTolerance(), false);
                if (res != null && res.Count > 0)
                {
                    return res[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Follows the first edge of the definition constraint to its rebar; null when there are no
        /// edges or the element is not a Rebar.
        /// </summary>
        Rebar getTargetRebar(Rebar rebar)
        {
            IList<ConstraintToRebarEdgeProperties> targetBarSegments = GetTargetBarSegments(rebar);
            if (targetBarSegments.Count() == 0)
            {
                return null;
            }
            return rebar.Document.GetElement(targetBarSegments[0].GetTargetRebarEdge().TargetRebarId) as Rebar;
        }

        /// <summary>
        /// Decides whether the target's edges can still change: true with no edges, for free-form
        /// targets, or for shapes not defined by segments; false when the target is missing or any
        /// shape vertex carries constraints. GetHandlesPosition uses it to keep moving the
        /// definition handle.
        /// </summary>
        bool hasEditableConstraintsForTargetEdges(Rebar rebar)
        {
            IList<ConstraintToRebarEdgeProperties> targetBarSegments = GetTargetBarSegments(rebar);
            if (targetBarSegments.Count() == 0)
            {
                return true;
            }

            Rebar targetBar = rebar.Document.GetElement(targetBarSegments[0].GetTargetRebarEdge().TargetRebarId) as Rebar;
            if (targetBar == null)
            {
                return false;
            }

            if (targetBar.IsRebarFreeForm())
            {
                return true;
            }

            // Only the first shape id is read; a shape defined by segments has its vertices
            // checked below.
            RebarShape shape = targetBar.Document.GetElement(targetBar.GetAllRebarShapeIds().First()) as RebarShape;
            RebarShapeDefinitionBySegments segShapeDef = shape.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
            if (segShapeDef == null)
            {
                return true;
            }

            for (int i = 0; i < segShapeDef.NumberOfVertices; i++)
            {
                RebarShapeVertex vertex = segShapeDef.GetVertex(i);
                if (vertex == null)
                {
                    continue;
                }
                IList<RebarShapeConstraint> constraints = vertex.GetConstraints();
                if (constraints.Count > 0)
                {
                    return false;
                }
            }

            return true;
        }
        
        
        public string GetName()
        {
            return "Morphed Distribution Server";
        }
        
        /// <summary>
        /// Fixed identifier under which the service registers this server.
        /// </summary>
        public Guid GetServerId()
        {
            return new Guid("321D3140-59D9-41EC-B494-A3E2A51E9F98");
        }
        
        /// <summary>
        /// The server joins the built-in rebar update service.
        /// </summary>
        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.RebarUpdateService;
        }
        
        public string GetVendorId()
        {
            return "JALRANIX";
        }

        /// <summary>
        /// Post-processes the bars after trim/extend: returns true untouched when the debug mode
        /// disables it or the cycle counter changed; otherwise trims or extends the bars, falls
        /// back to the input geometry on failure, checks splices, and rewrites both termination
        /// normals of every produced bar. Faces rejected by trim/extend give a specific message;
        /// any other exception gives false.
        /// </summary>
        public bool TrimExtendCurves(RebarTrimExtendData trimExtendData)
        {
            try
            {
                if (!DebugModes.isTrimExtendEnabled())
                {
                    return true;
                }

                if (trimExtendData.GetRebarUpdateCurvesData().CycleCounterChanged)
                {
                    return true;
                }

                RebarUpdateCurvesData rebarUpdateCurvesData = trimExtendData.GetRebarUpdateCurvesData();

                DoubleUtils.SetShortCurveLenghtTollerance(trimExtendData.GetRebarUpdateCurvesData().GetDocument().Application.ShortCurveTolerance);
                // The curve container holds the bar curves being edited and the finder searches
                // the host for faces to trim to; ExecuteTrimExtend works on both together.
                RebarCurveContainer curveContainer = new RebarCurveContainer(trimExtendData);
                RebarConstraintFinder constraintFinder = new RebarConstraintFinder(trimExtendData, curveContainer, null, rebarUpdateCurvesData.GetHostId(), false);
                bool success = TrimExtendUtils.ExecuteTrimExtend(curveContainer, constraintFinder);
                if (!success)
                {
                    // Fallback scenario, just copy the centerlines of input bar
                    for (int i = 0; i < rebarUpdateCurvesData.GetNumberOfBars(); i++)
                    {
                        trimExtendData.AddBarGeometry(rebarUpdateCurvesData.GetBarGeometry(i));
                    }
                    ReinfUtilitiesWrapper.PostRemoveSpliceError(trimExtendData);
                }
                else // trim/extend worked
                {
                    // Check that all bars have been resolved if the rebar is spliced
                    Rebar rebar = rebarUpdateCurvesData.GetDocument().GetElement(rebarUpdateCurvesData.GetRebarId()) as Rebar;
                    bool isStartSpliced = rebar.GetRebarSplice(0) != null;
                    bool isEndSpliced = rebar.GetRebarSplice(1) != null;
                    // For a spliced end every bar's status has to report that end resolved,
                    // directly or through BothResolved; any bar falling short posts the
                    // splice-removal error.
                    if (isStartSpliced || isEndSpliced)
                    {
                        bool error = false;
                        foreach (TrimExtendBarInfo barInfo in curveContainer.BarCurves)
                        {
                            if (isStartSpliced && barInfo.Status != TrimExtendBarStatus.StartResolved
                                && barInfo.Status != TrimExtendBarStatus.BothResolved)
                            {
                                error = true;
                            }
                            if (isEndSpliced && barInfo.Status != TrimExtendBarStatus.EndResolved
                                && barInfo.Status != TrimExtendBarStatus.BothResolved)
                            {
                                error = true;
                            }
                        }
                        if (error)
                        {
                            ReinfUtilitiesWrapper.PostRemoveSpliceError(trimExtendData);
                        }
                    }
                }

                // reorient the bar normal vector to the right position
                for (int i = 0; i < trimExtendData.GetNumberOfBarGeometry(); i++)
                {
                    // For each bar and each end the termination normal is rebuilt against the new
                    // end tangent, because trimming or extending can change the end direction.
                    for (int startEndCount = 0; startEndCount < 2; startEndCount++)
                    {
                        IList<Curve> originalBar = rebarUpdateCurvesData.GetBarGeometry(i);

                        XYZ originalB = rebarUpdateCurvesData.GetTerminationPlaneNormalForBarIdx(0, i);
                        XYZ origPtStart = originalBar[startEndCount == 0 ? 0 : originalBar.Count - 1].GetEndPoint(startEndCount);
                        XYZ origPtStartWithOffset = origPtStart + originalB;

                        IList<Curve> newBar = trimExtendData.GetAddedBarGeometry(i);
                        XYZ newPtSart = newBar[startEndCount == 0 ? 0 : newBar.Count - 1].GetEndPoint(startEndCount);
                        // the x axis take the opposite direction when the curve is reverse
                        XYZ newDerivative = CurveUtils.getCurveTangent(newBar[startEndCount == 0 ? 0 : newBar.Count - 1], startEndCount == 0 ? 0 : 1).Normalize();
                        // The original start normal is projected using the new end tangent and end
                        // point, and crossing the result with the tangent gives a normal
                        // perpendicular to the bar at its new end.
                        XYZ x1 = MathUtils.projectVectorOnPlane(originalB, newDerivative, newPtSart);

                        XYZ x2 = null;
                        // When the projection vanishes (original normal along the new tangent),
                        // the X axis of a plane normal to the tangent is used instead.
                        if (!x1.IsZeroLength())
                        {
                            x2 = x1.CrossProduct(newDerivative);
                        }
                        else
                        {
                            Plane newNormal = Plane.CreateByNormalAndOrigin(newDerivative, newPtSart);
                            x2 = newNormal.XVec;
                        }

                        rebarUpdateCurvesData.SetTerminationPlaneNormalForBarIdx(startEndCount, i, x2);
                    }
                }

                // keep the splice if all the bar successfully processed
                if (!curvesHaveGoodLengthForSplice(trimExtendData))
                {
                    // Bars too short for the lap and stagger lengths lose their splice through the
                    // same posted error.
                    ReinfUtilitiesWrapper.PostRemoveSpliceError(trimExtendData);
                }
            }
            catch (InvalidTrimExtendFaceException)
            {
                trimExtendData.GetRebarUpdateCurvesData().ErrorMessage = Resources.string_trim_extend_invalid_faces;
                return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks every produced bar against the lengths its splices need. At each spliced end the
        /// rebar adds lap plus stagger to maxLength if it comes before the connected rebar in the
        /// splice chain, and lap only otherwise; minLength gets the opposite split. Bars at even
        /// indexes are compared with maxLength and odd ones with minLength.
        /// </summary>
        private bool curvesHaveGoodLengthForSplice(RebarTrimExtendData trimExtendData)
        {
            Rebar rebar = trimExtendData.GetRebarUpdateCurvesData().GetDocument().GetElement(trimExtendData.GetRebarUpdateCurvesData().GetRebarId()) as Rebar;
            IList<ElementId> chain = RebarSpliceUtils.GetSpliceChain(rebar);
            double maxLength = 0;
            double minLength = 0;
            // the selected rebar is SPLICED
            for (int startEnd = 0; startEnd < 2; ++startEnd)
            {
                RebarSplice spliceAtEnd = rebar.GetRebarSplice(startEnd);
                if (spliceAtEnd != null)
                {
                    // keep in mind that the first rebar end MUST be spliced
                    bool isOutside = chain.IndexOf(rebar.Id) < chain.IndexOf(spliceAtEnd.ConnectedRebarId);

                    // if the current analysed rebar is higher in chain order
                    if (isOutside)
                    {
                        // E.g. one spliced end with lap 40 and stagger 10, rebar earlier in the
                        // chain: maxLength 50, minLength 40; a 45-long bar fails at index 0 but
                        // passes at index 1.
                        maxLength += rebar.GetLapLength(startEnd) + rebar.GetSpliceStaggerLength(startEnd);
                        minLength += rebar.GetLapLength(startEnd);
                    }
                    else
                    {
                        maxLength += rebar.GetLapLength(startEnd);
                        minLength += rebar.GetLapLength(startEnd) + rebar.GetSpliceStaggerLength(startEnd);
                    }
                }
            }

            // Both sums near zero means no spliced end, so there is nothing to check.
            if (MathComparisonUtils.IsAlmostZero(maxLength) && MathComparisonUtils.IsAlmostZero(minLength))
            {
                // splice failed so that the trim/extend returned
                return true;
            }

            // compare with the associated parameter. need to compute the length of each possible rebar
            for (int i = 0; i < trimExtendData.GetNumberOfBarGeometry(); i++)
            {
                // Bar length is the sum of its curves' approximate lengths.
                IList<Curve> curves = trimExtendData.GetAddedBarGeometry(i);
                double length = 0.0;
                foreach (Curve c in curves)
                {
                    length += c.ApproximateLength;
                }
                // even index must check the maxLength
                if (i % 2 == 0)
                {
                    // min bar
                    if (MathComparisonUtils.IsLessThan(length, maxLength))
                    {
                        return false;
                    }
                }
                // odd index must check the minLength
                else
                {
                    // max bar
                    if (MathComparisonUtils.IsLessThan(length, minLength))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Puts the message on the update data and returns false, so each error path is one return
        /// statement.
        /// </summary>
        bool returnError(RebarUpdateCurvesData curvesData, string error)
        {
            curvesData.ErrorMessage = error;
            return false;
        }

        /// <summary>
        /// Chooses which target positions drive the morph. A shape-driven target with more than two
        /// positions uses only its first and last position unless it produces varying bars through
        /// constraints and one of those constraints targets a non-planar surface or face; then,
        /// like every other target, all positions are used.
        /// </summary>
        List<int>  getBarIndexes(Rebar rebarTarget)
        {
            List<int> barIndexes;
            if (rebarTarget.IsRebarShapeDriven() && rebarTarget.NumberOfBarPositions > 2)
            {
                bool use1stAnd2ndBarsAsDistribPath = false;
                if (!rebarTarget.GetShapeDrivenAccessor().UseRebarConstraintsToProduceVaryingBars)
                {
                    use1stAnd2ndBarsAsDistribPath = true;
                }

                if (!use1stAnd2ndBarsAsDistribPath)
                {
                    RebarConstraintsManager cManager = rebarTarget.GetRebarConstraintsManager();
                    IList<RebarConstrainedHandle> handles = cManager.GetAllHandles();
                    bool allVaryingBarHaveValidConstraint = false;
                    // Looks only at handles that move varying bars; the flag named
                    // allVaryingBarHaveValidConstraint turns true as soon as one of them is
                    // constrained to a non-planar surface or a non-planar host face.
                    foreach (RebarConstrainedHandle handle in handles)
                    {
                        if (handle.GetHandleType() == RebarHandleType.MultiPlanarParameter || handle.GetHandleType() == RebarHandleType.AngleAroundBarAxis
                            || handle.GetHandleType() == RebarHandleType.SlidingAlongBarAxis)
                        {
                            // this is for FFR. Just consider the non custom handles
                            RebarConstraint constraint = cManager.GetCurrentConstraintOnHandle(handle);
                            if (constraint != null)
                            {
                                if (constraint.IsToSurface())
                                {
                                    Autodesk.Revit.DB.Plane targetSurf = constraint.GetSurfaceForConstraintToSurface() as Autodesk.Revit.DB.Plane;
                                    if (targetSurf == null)
                                    {
                                        allVaryingBarHaveValidConstraint = true;
                                        break;
                                    }
                                }
                                if (constraint.IsToHostFaceOrCover())
                                {
                                    Transform trans = Transform.Identity;
                                    Face targetOrientedFace = constraint.GetTargetHostFaceAndTransform(0, trans);
                                    if (targetOrientedFace as PlanarFace == null)
                                    {
                                        allVaryingBarHaveValidConstraint = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    use1stAnd2ndBarsAsDistribPath = !allVaryingBarHaveValidConstraint;
                }

                if (use1stAnd2ndBarsAsDistribPath)
                {
                    // E.g. ten positions give [0, 9]; two points per output bar are enough because
                    // the positions in between are generated from planar constraints.
                    barIndexes = [0, rebarTarget.NumberOfBarPositions - 1];
                    return barIndexes;
                }
            }
            barIndexes = [];
            for (int i = 0; i < rebarTarget.NumberOfBarPositions; i++)
            {
                barIndexes.Add(i);
            }
            return barIndexes;
        }

        /// <summary>
        /// Builds, for one target position, the list of segment data that the placement steps work
        /// on. Reinforced edges from first to last are visited; runs of tangent curves are merged
        /// into one entry with their trimmed counterparts, fillets, interior directions, offsets
        /// and flags, then closed contours are trimmed to meet and, when computeOffsets is set, all
        /// curves are offset away from the target. Returns null on failure; strErr may stay empty.
        /// </summary>
        public static List<BarSegmentData> getBarSegmentsData(Rebar rebarTarget, int barIndex, IList<ConstraintToRebarEdgeProperties> targetBarSegments,
            bool isFFRWithAllBarsInSamePlane, double offsetForClearBar, bool computeOffsets, ref int nbOfCentelines, out XYZ barPlaneNormal, out string strErr)
        {
            // The bending-plane normal of this position is needed first; failing to get it makes
            // the target invalid.
            var valueTuple = ReinfUtilitiesWrapper.GetBarBendingPlaneNormalAtIndex(rebarTarget, barIndex);
            if (!valueTuple.Item1)
            {
                barPlaneNormal = null;
                strErr = Resources.string_invalid_bar_to_distribute_through;
                return null;
            }
            barPlaneNormal = valueTuple.Item2;

            strErr = "";
            // By using this function, centerlines are returned in the correct order. The Curves should be consecutively attached from the  StartPoint
            // property of the first Curve to the EndPoint property of the last Curve. The reason for this function is that bar elements driven by rebar 
            // shape may not have the start parameter less than the end parameter on the Curves when added to a Document.
            IList<Curve> cloneBarSegments = GetCenterlinesInCorrectOrder(rebarTarget, true, true, barIndex);

            // Positions are paired by curve index later, so every position must have the same
            // number of untrimmed curves as the first one.
            if (nbOfCentelines == -1)
            {
                nbOfCentelines = cloneBarSegments.Count;
            }
            else if (nbOfCentelines != cloneBarSegments.Count)
            {
                barPlaneNormal = null;
                strErr = Resources.string_invalid_bar_to_distribute_through;
                return null;
            }

            // Trimmed curves keep hooks, cranks and bend arcs; within them a straight part at
            // index t has its bends at t - 1 and t + 1, which the index arithmetic below relies
            // on.
            IList<Curve> trimmedCurves = GetCenterlinesInCorrectOrder(rebarTarget, false, false, barIndex);

            if (cloneBarSegments == null || trimmedCurves == null || cloneBarSegments.Count == 0 || trimmedCurves.Count == 0)
            {
                return null;
            }

            // Hooks and cranks are read from the rebar for shape-driven targets and per position
            // for free-form ones, where they can differ from bar to bar.
            bool rebarTargetHasHook0 = rebarTarget.GetHookTypeId(0) != ElementId.InvalidElementId;
            bool rebarTargetHasHook1 = rebarTarget.GetHookTypeId(1) != ElementId.InvalidElementId;
            bool rebarTargetHasCrank0 = rebarTarget.GetCrankTypeId(0) != ElementId.InvalidElementId;
            bool rebarTargetHasCrank1 = rebarTarget.GetCrankTypeId(1) != ElementId.InvalidElementId;

            if (rebarTarget.IsRebarShapeDriven())
            {
                // The bar position transform moves the shape-driven curves to position barIndex
                // before anything is measured.
                Transform barTransformOnAllBars = rebarTarget.GetShapeDrivenAccessor().GetBarPositionTransform(barIndex);
                for (int i = 0; i < cloneBarSegments.Count; i++)
                {
                    cloneBarSegments[i] = MathUtils.TransformCurve(cloneBarSegments[i], barTransformOnAllBars);
                }
                for (int i = 0; i < trimmedCurves.Count; i++)
                {
                    trimmedCurves[i] = MathUtils.TransformCurve(trimmedCurves[i], barTransformOnAllBars);
                }
            }
            else
            {
                RebarFreeFormAccessor ffa = rebarTarget.GetFreeFormAccessor();
                rebarTargetHasHook0 = ffa.GetHookTypeIdAtIndex(barIndex, 0) != ElementId.InvalidElementId;
                rebarTargetHasHook1 = ffa.GetHookTypeIdAtIndex(barIndex, 1) != ElementId.InvalidElementId;
                rebarTargetHasCrank0 = ffa.GetCrankTypeIdAtIndex(barIndex, 0) != ElementId.InvalidElementId;
                rebarTargetHasCrank1 = ffa.GetCrankTypeIdAtIndex(barIndex, 1) != ElementId.InvalidElementId;
            }

            int firstReinforced = 0;
            int lastReinforced = 0;
            // With no edges the range stays at int.MaxValue and int.MinValue, which fails the
            // check below and returns null.
            getFirstAndLastReinfSegIndexes(targetBarSegments, out firstReinforced, out lastReinforced);
            if (firstReinforced < 0 || lastReinforced < 0 || firstReinforced >= cloneBarSegments.Count
                || lastReinforced >= cloneBarSegments.Count || firstReinforced > lastReinforced)
            {
                return null;
            }

            List<BarSegmentData> barSegmentsData = new List<BarSegmentData>();

            // An edge outside the constraint is skipped before any entry exists and ends the loop
            // after one, so only one unbroken run is collected.
            for (int iReinf = firstReinforced; iReinf <= lastReinforced; iReinf++)
            {
                bool localUseDefaultInteriorDirection = false;
                double localOffset = 0.0;
                if (!shouldReinforceSegment(iReinf, targetBarSegments, out localUseDefaultInteriorDirection, out localOffset))
                {
                    if (barSegmentsData.Count > 0)
                    {
                        break;
                    }
                    continue;
                }

                // Same-plane free-form case: the segment is shifted along the plane normal by the
                // clear distance, or by offset plus its sign times the clear distance, e.g. offset
                // -5 and clear 14 give -19, and flipped when the offset is zero and the default
                // side is not wanted; offset and flag are then reset.
                if (isFFRWithAllBarsInSamePlane)
                {
                    XYZ offsetDir = barPlaneNormal * offsetForClearBar;
                    if (!MathComparisonUtils.IsAlmostEqual(localOffset, 0))
                    {
                        offsetDir = barPlaneNormal * (localOffset + Math.Sign(localOffset) * offsetForClearBar);
                    }
                    else if (!localUseDefaultInteriorDirection)
                    {
                        offsetDir = offsetDir * -1;
                    }
                    Transform offsetForArea = Transform.CreateTranslation(offsetDir);
                    cloneBarSegments[iReinf] = MathUtils.TransformCurve(cloneBarSegments[iReinf], offsetForArea);

                    localUseDefaultInteriorDirection = false;
                    localOffset = 0;
                }

                BarSegmentData barSegmentData = null;
                bool reuseLastBarSegmentData = false;
                bool createNewBarSegmentData = false;
                // A curve tangent to the one before it joins the last entry, so a line-arc-line
                // chain without corners ends up as one entry holding three untrimmed curves; the
                // first curve visited always starts a new entry.
                if (curvesAreTangent(iReinf == 0 ? null : cloneBarSegments[iReinf - 1], cloneBarSegments[iReinf]))
                {
                    barSegmentData = barSegmentsData.LastOrDefault();
                    if (barSegmentData == null)
                    {
                        barSegmentData = new BarSegmentData();
                        createNewBarSegmentData = true;
                    }
                    barSegmentData.UntrimmedSegments.Add(cloneBarSegments[iReinf]);
                    reuseLastBarSegmentData = true;
                }
                else
                {
                    barSegmentData = new BarSegmentData();
                    createNewBarSegmentData = true;
                    barSegmentData.UntrimmedSegments.Add(cloneBarSegments[iReinf]);
                }
                
                // Closed-contour flags need more than two curves and test whether the first and
                // last untrimmed curves meet end to start.
                if (iReinf == 0 && cloneBarSegments.Count > 2)
                {
                    barSegmentData.IsFirstSegmentOfAClosedContour = areStartAndLastCurvesOfAClosedContour(cloneBarSegments[0], cloneBarSegments.Last());
                }
                if (iReinf == cloneBarSegments.Count - 1 && cloneBarSegments.Count > 2)
                {
                    barSegmentData.IsLastSegmentOfAClosedContour = areStartAndLastCurvesOfAClosedContour(cloneBarSegments[0], cloneBarSegments.Last());
                }

                barSegmentData.Offsets.Add(localOffset);
                barSegmentData.UseDefaultInteriorDirection.Add(localUseDefaultInteriorDirection);

                // The 90-degree flags make offsetFromSegment move the end point by the target's
                // half diameter as well, since a perpendicular neighbour bar stands in the way;
                // the previous curve is the wrap-around curve 0 when the run ends on the last
                // curve of a closed contour.
                if (iReinf == firstReinforced)
                {
                    Curve prevOfPrevUntrimmedCurve = iReinf > 0 ? cloneBarSegments[iReinf - 1] : null;
                    if (iReinf == cloneBarSegments.Count - 1 && barSegmentData.IsLastSegmentOfAClosedContour)
                    {
                        prevOfPrevUntrimmedCurve = cloneBarSegments[0];
                    }
                    barSegmentData.isFirstReinfedSegAndPrevIsAt90Degrees = curvesAreLinesAt90Degree(cloneBarSegments[iReinf], prevOfPrevUntrimmedCurve);
                }
                if (iReinf == lastReinforced)
                {
                    barSegmentData.isLastReinfedSegAndNextIsAt90Degrees = curvesAreLinesAt90Degree(cloneBarSegments[iReinf], iReinf < cloneBarSegments.Count - 1 ? cloneBarSegments[iReinf + 1] : null);
                }
                
                // The first edge's trimmed part sits after any hook or crank: index 2 with a hook
                // (bend at 1), 4 with a crank (bend at 3), otherwise 0 with no start fillet.
                if (iReinf == 0)
                {
                    if (rebarTargetHasHook0)
                    {
                        barSegmentData.TrimmedSegments.Add(trimmedCurves[2]);
                        barSegmentData.StartFillet = trimmedCurves[1];
                        barSegmentData.idxOfTrimmedSegment.Add(2);
                    }
                    else if (rebarTargetHasCrank0)
                    {
                        barSegmentData.TrimmedSegments.Add(trimmedCurves[4]);
                        barSegmentData.StartFillet = trimmedCurves[3];
                        barSegmentData.idxOfTrimmedSegment.Add(4);
                    }
                    else
                    {
                        barSegmentData.TrimmedSegments.Add(trimmedCurves[0]);
                        barSegmentData.StartFillet = null;
                        barSegmentData.idxOfTrimmedSegment.Add(0);
                    }

                    bool areStartAndEndTangent = false;
                    barSegmentData.EndFillet = null;
                    // An end fillet exists only when a trimmed curve follows and the next
                    // untrimmed curve is not tangent, i.e. there is a real bend at this end.
                    if (barSegmentData.idxOfTrimmedSegment.Last() + 1 < trimmedCurves.Count())
                    {
                        if (iReinf + 1 < cloneBarSegments.Count())
                        {
                            areStartAndEndTangent = curvesAreTangent(cloneBarSegments[iReinf], iReinf + 1 < cloneBarSegments.Count() ? cloneBarSegments[iReinf + 1] : null);
                        }


                        if (!areStartAndEndTangent )
                        {
                            barSegmentData.EndFillet = trimmedCurves[barSegmentData.idxOfTrimmedSegment.Last() + 1];
                        }
                    }
                    // Interior direction is taken from the end fillet first, then the start
                    // fillet, then the straight-bar rule for a lone line, then the tangent next
                    // arc, and lastly the segment itself.
                    if (barSegmentData.EndFillet != null)
                    {
                        barSegmentData.InteriorDirections.Add(getInteriorDirectionFromCurve(barSegmentData.TrimmedSegments.Last(), barSegmentData.EndFillet));
                    }
                    else if (barSegmentData.StartFillet != null)
                    {
                        barSegmentData.InteriorDirections.Add(getInteriorDirectionFromCurve(barSegmentData.TrimmedSegments.Last(), barSegmentData.StartFillet));
                    }
                    else if (cloneBarSegments.Count == 1 && cloneBarSegments[0] as Line != null)
                    {
                        // This case does not follow the rule to distribute facing outside. This case this bar segments is a line bar
                        // that has no fillets on sides to orient its distribution
                        barSegmentData.InteriorDirections.Add(getInteriorDirectionFromStraightBar(rebarTarget, barIndex, cloneBarSegments[0] as Line, out barPlaneNormal));
                    }
                    else if (areStartAndEndTangent )
                    {
                        barSegmentData.InteriorDirections.Add(getInteriorDirectionFromTangentCurve(barSegmentData, cloneBarSegments[iReinf + 1], 0));
                    }
                    else
                    {
                        barSegmentData.InteriorDirections.Add(getInteriorDirectionFromCurve(barSegmentData.TrimmedSegments.Last(), null));
                    }
                }
                else
                {
                    if (reuseLastBarSegmentData)
                    {
                        // A tangent continuation that is also the first stored entry (earlier
                        // edges were skipped) has no previous trimmed index to step from, so its
                        // trimmed counterpart is searched for.
                        if (barSegmentsData.Count == 0) // happens for help curves that are not to be distributed and happens first thing in the list of rebar segment
                        {
                            int idxOfTrimmed = getTrimmedSegIdxThatMatchUntrimmed(cloneBarSegments[iReinf], iReinf, trimmedCurves);
                            if (idxOfTrimmed == -1)
                            {
                                return null;
                            }
                            barSegmentData.idxOfTrimmedSegment.Add(idxOfTrimmed);
                        }
                        else
                        {
                            // Tangent curves have no bend between them, so the trimmed index
                            // advances by one.
                            barSegmentData.idxOfTrimmedSegment.Add(barSegmentData.idxOfTrimmedSegment.Last() + 1);
                        }

                        barSegmentData.TrimmedSegments.Add(trimmedCurves[barSegmentData.idxOfTrimmedSegment.Last()]);
                        // The direction comes from the previous, tangent arc's end (end 1).
                        barSegmentData.InteriorDirections.Add(getInteriorDirectionFromTangentCurve(barSegmentData, cloneBarSegments[iReinf - 1], 1));
                    }
                    else
                    {
                        if (barSegmentsData.Count == 0)
                        {
                            int idxOfTrimmed = getTrimmedSegIdxThatMatchUntrimmed(cloneBarSegments[iReinf], iReinf, trimmedCurves);
                            if (idxOfTrimmed == -1)
                            {
                                return null;
                            }
                            barSegmentData.idxOfTrimmedSegment.Add(idxOfTrimmed);
                        }
                        else
                        {
                            // A new entry after a bend skips that bend: previous last trimmed
                            // index 2 gives index 4, with trimmed[3] as this entry's start fillet.
                            barSegmentData.idxOfTrimmedSegment.Add(barSegmentsData[barSegmentsData.Count - 1].idxOfTrimmedSegment.Last() + 2);
                        }
                        barSegmentData.TrimmedSegments.Add(trimmedCurves[barSegmentData.idxOfTrimmedSegment.Last()]);
                        barSegmentData.StartFillet = trimmedCurves[barSegmentData.idxOfTrimmedSegment.Last() - 1];
                        barSegmentData.InteriorDirections.Add(getInteriorDirectionFromCurve(barSegmentData.TrimmedSegments.Last(), barSegmentData.StartFillet));
                    }
                    barSegmentData.EndFillet = null;
                    if (barSegmentData.idxOfTrimmedSegment.Last() + 1 < trimmedCurves.Count())
                    {
                        bool areStartAndEndTangent = false;
                        if (iReinf + 1 < cloneBarSegments.Count())
                        {
                            // The end fillet is looked up the same way as for the first edge.
                            areStartAndEndTangent = curvesAreTangent(iReinf == 0 ? null : cloneBarSegments[iReinf], cloneBarSegments[iReinf + 1]);
                        }

                        if (!areStartAndEndTangent)
                        {
                            barSegmentData.EndFillet = trimmedCurves[barSegmentData.idxOfTrimmedSegment.Last() + 1];
                        }
                    }
                }

                if (createNewBarSegmentData)
                {
                    barSegmentsData.Add(barSegmentData);
                }
            }

            // Closed contours are trimmed so the first and last curves meet at their crossing
            // instead of overlapping.
            if (isClosedContour(barSegmentsData))
            {
                adjustCurvesToCloseContour(ref barSegmentsData);
            }

            if (computeOffsets)
            {
                // Offsets every untrimmed curve by the clear distance plus any user offset; the
                // bar plane normal may be replaced by the offset loop's plane normal.
                bool success = offsetUntrimmedCurves(offsetForClearBar, ref barSegmentsData, ref barPlaneNormal);
                if (!success)
                {
                    strErr = Resources.string_cannot_offset_curves;
                    return null;
                }

                // If the offset left a zero normal, the position's bending-plane normal is fetched
                // again and normalized.
                if (barPlaneNormal.IsZeroLength())
                {
                    var (success_plane, normal_plane) = ReinfUtilitiesWrapper.GetBarBendingPlaneNormalAtIndex(rebarTarget, barIndex);
                    barPlaneNormal = normal_plane.Normalize();
                }
            }

            return barSegmentsData;
        }
        
        /// <summary>
        /// True only for two lines with perpendicular directions; null or non-line curves give
        /// false.
        /// </summary>
        static bool curvesAreLinesAt90Degree(Curve curve1, Curve curve2)
        {
            Line l1 = curve1 as Line;
            Line l2 = curve2 as Line;
            if (l1 == null || l2 == null)
            {
                return false;
            }
            double val = l1.Direction.DotProduct(l2.Direction);

            return MathComparisonUtils.IsAlmostZero(val);
        }

        /// <summary>
        /// Lowest and highest constrained edge indexes; an empty list leaves int.MaxValue and
        /// int.MinValue.
        /// </summary>
        static void getFirstAndLastReinfSegIndexes(IList<ConstraintToRebarEdgeProperties> targetBarSegments, out int firstReinforced, out int lastReinforced)
        {
            firstReinforced = int.MaxValue;
            lastReinforced = int.MinValue;
            foreach (ConstraintToRebarEdgeProperties cToRebarProp in targetBarSegments)
            {
                if (cToRebarProp.GetTargetRebarEdge().TargetEdgeIndex < firstReinforced)
                {
                    firstReinforced = cToRebarProp.GetTargetRebarEdge().TargetEdgeIndex;
                }
                if (cToRebarProp.GetTargetRebarEdge().TargetEdgeIndex > lastReinforced)
                {
                    lastReinforced = cToRebarProp.GetTargetRebarEdge().TargetEdgeIndex;
                }
            }
        }

        // returns -1 if error
        static int getTrimmedSegIdxThatMatchUntrimmed(Curve untrimmedCurve, int untrimmedSegIdx, IList<Curve> trimmedCurves)
        {
            // Searches from the untrimmed index onward, since trimmed curves include inserted
            // bends and never sit earlier. Arcs match by same centre and radius; lines match by
            // same direction and the trimmed start lying on the untrimmed line; line-arc pairs are
            // skipped.
            Line line = untrimmedCurve as Line;
            Arc arc = untrimmedCurve as Arc;
            for (int i = untrimmedSegIdx; i < trimmedCurves.Count; i++)
            {
                // Arcs need to have the same center and radius as only one is created at each offset
                Arc arcIdx = trimmedCurves[i] as Arc;
                if (arcIdx != null && arc != null)
                {
                    if (arcIdx.Center.IsAlmostEqualTo(arc.Center) && MathComparisonUtils.IsAlmostEqual(arcIdx.Radius, arc.Radius))
                    {
                        return i;
                    }
                    continue;
                }

                Line lineIdx = trimmedCurves[i] as Line;
                if (lineIdx != null && line != null)
                {
                    if (MathComparisonUtils.IsAlmostEqual(lineIdx.Direction.DotProduct(line.Direction), 1))
                    {
                        Autodesk.Revit.DB.IntersectionResult iResult = line.Project(lineIdx.GetEndPoint(0));
                        if (iResult != null && MathComparisonUtils.IsAlmostZero(iResult.Distance))
                        {
                            return i;
                        }
                    }
                }
            }

            return -1; // error bool
        }
        /// <summary>
        /// For a line next to a tangent arc, the direction is perpendicular to the line in the
        /// arc's plane and turned toward the arc centre, measured at the arc end where they touch
        /// (0 for a following arc, 1 for a preceding one). For anything else the segment's own rule
        /// applies.
        /// </summary>
        static XYZ getInteriorDirectionFromTangentCurve(BarSegmentData oneBarSegmentData, Curve nextOrPrevUntrimmedTangentCurve, int endOfTangentCurve)
        {
            Curve untrimmedCurve = oneBarSegmentData.UntrimmedSegments.Last();
            if (untrimmedCurve as Line != null)
            {
                Arc untrimedtangentCurve = nextOrPrevUntrimmedTangentCurve as Arc;
                if (untrimedtangentCurve == null)
                {
                    return null;
                }
                XYZ tanDir2 = (untrimedtangentCurve.Center - untrimedtangentCurve.Evaluate(endOfTangentCurve, true)).Normalize();
                XYZ tanDir1 = CurveUtils.getCurveTangent(untrimmedCurve, 0).Normalize();
                XYZ tanDirNormal1 = tanDir1.CrossProduct(untrimedtangentCurve.Normal.Normalize()).Normalize();

                if (MathComparisonUtils.IsLessThan(tanDirNormal1.DotProduct(tanDir2), 0))
                {
                    tanDirNormal1 *= -1;
                }

                return tanDirNormal1; 
            }
            else
            {
                return getInteriorDirectionFromCurve(untrimmedCurve, null);
            }
        }

        /// <summary>
        /// The pair counts as tangent when the end tangent of the first and the start tangent of
        /// the second have a dot product almost equal to 1; a null curve on either side gives
        /// false.
        /// </summary>
        static bool curvesAreTangent(Curve prevCurve, Curve nextCurve)
        {
            if (prevCurve == null || nextCurve == null)
            {
                return false;
            }
            XYZ endDerivePrevCurve = CurveUtils.getCurveTangent(prevCurve, 1);
            XYZ startDeriveNextCurve = CurveUtils.getCurveTangent(nextCurve, 0);

            if (MathComparisonUtils.IsAlmostEqual(endDerivePrevCurve.DotProduct(startDeriveNextCurve), 1))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks for the constraint edge with this index and returns its distance and zero-offset
        /// side; no match returns false with 0 and false.
        /// </summary>
        static bool shouldReinforceSegment(int iSegment, IList<ConstraintToRebarEdgeProperties> targetBarSegments, out bool useDefaultInteriorDirection, out double offset)
        {
            useDefaultInteriorDirection = false;
            offset = 0.0;
            foreach (ConstraintToRebarEdgeProperties prop in targetBarSegments)
            {
                if (prop.GetTargetRebarEdge().TargetEdgeIndex == iSegment)
                {
                    useDefaultInteriorDirection = prop.UsePositiveDirectionForZeroOffset;
                    offset = prop.DistanceToTargetRebar;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Interior direction for a target that is one straight line with no bends to point the
        /// way. A host-face constraint on the target gives the direction when available; otherwise
        /// it is the bending-plane normal crossed with the line direction. Failure to get the
        /// normal returns a zero vector.
        /// </summary>
        private static XYZ getInteriorDirectionFromStraightBar(Rebar rebarTarget, int barIndex, Line barSegment, out XYZ barPlaneNormal)
        {
            barPlaneNormal = new XYZ();
            var (success, planeNormal) = ReinfUtilitiesWrapper.GetBarBendingPlaneNormalAtIndex(rebarTarget, barIndex);
            barPlaneNormal = planeNormal;
            if (!success)
            {
                return new XYZ();
            }

            XYZ shapeDrivenNormal = getInteriorDirectionFromShapeDrivenWithSegConstraint(rebarTarget, barSegment);
            if (shapeDrivenNormal != null)
            {
                return shapeDrivenNormal;
            }

            barPlaneNormal = barPlaneNormal.Normalize();
            XYZ barSegmentDir = barSegment.Direction.Normalize();
            XYZ interiorDirection = barPlaneNormal.CrossProduct(barSegmentDir);
            return interiorDirection;
        }

        /// <summary>
        /// Uses the target's first multi-planar handle constrained to a host face or cover: the
        /// line start is projected onto that face and the unit vector from the projection to the
        /// point is the direction. A point lying on the face uses the negated plane normal instead;
        /// a non-planar face then gives null.
        /// </summary>
        static XYZ getInteriorDirectionFromShapeDrivenWithSegConstraint(Rebar rebarTarget, Line barSegment)
        {
            if (!rebarTarget.IsRebarShapeDriven())
            {
                return null;
            }

            RebarConstraintsManager cMgr = rebarTarget.GetRebarConstraintsManager();
            if (cMgr == null)
            {
                return null;
            }
            // NOTE:. this only works if the rebarTarget only has one straight bar that is aligned (not rotated or slided around its axis)
            RebarConstrainedHandle segmentParamHandle = cMgr.GetAllConstrainedHandles().FirstOrDefault(
                handle => { return handle.GetHandleType() == RebarHandleType.MultiPlanarParameter; });
            if (segmentParamHandle == null)
            {
                return null;
            }
            RebarConstraint constraint = cMgr.GetCurrentConstraintOnHandle(segmentParamHandle);
            if (constraint == null || !constraint.IsToHostFaceOrCover())
            {
                return null;
            }
            Transform identity = Transform.Identity;
            Face face = constraint.GetTargetHostFaceAndTransform(0, identity);
            var plane_original = face.GetSurface();
            if (plane_original == null)
            {
                return null;
            }
            XYZ pntBase = barSegment.GetEndPoint(0);
            UV uv = new UV();
            double distance = 0.0;
            // move point back in original orientation for projection on surface
            pntBase = identity.Inverse.OfPoint(pntBase);
            plane_original.Project(pntBase, out uv, out distance);

            XYZ projOnSurface = face.Evaluate(uv);

            XYZ vectorProj = pntBase - projOnSurface;

            if (vectorProj.IsAlmostEqualTo(XYZ.Zero))
            {
                // attempt to apply the normal vector
                Plane originalPlane = face.GetSurface() as Plane;
                if (originalPlane == null)
                {
                    return null;
                }
                return originalPlane.Normal.Normalize() * -1;
            }

            return identity.OfVector(pntBase - projOnSurface).Normalize();
        }


        /// <summary>
        /// Arc segments point from their midpoint to their centre. A line next to an arc fillet
        /// gets the perpendicular in the fillet's plane that faces the fillet centre. A line with
        /// no arc neighbour gives a zero vector, and any other curve type gives null.
        /// </summary>
        static XYZ getInteriorDirectionFromCurve(Curve trimmedSegment, Curve adjacentFillet)
        {
            Arc tangentCurveSegment = trimmedSegment as Arc;
            if (tangentCurveSegment != null)
            {
                XYZ tanDir = (tangentCurveSegment.Center - tangentCurveSegment.Evaluate(0.5, true)).Normalize();
                return tanDir;
            }

            Line sameSegment = trimmedSegment as Line;
            if (sameSegment == null)
            {
                return null;
            }
            Arc adjacentFilletSeg = adjacentFillet as Arc;
            if (adjacentFilletSeg != null)
            {
                // For a half-circle fillet the centre-to-midpoint vector runs along the line and
                // cannot pick a side, so a point nearer the joint is used: 3/4 when the fillet
                // ends where the segment starts, otherwise 1/4.
                double endParamToEvaluate = 0.5;

                double lenArc = adjacentFilletSeg.ApproximateLength;
                double lenHalfCircle = adjacentFilletSeg.Radius * Math.PI;
                if (MathComparisonUtils.IsAlmostEqual(lenArc, lenHalfCircle))
                {
                    if (adjacentFilletSeg.GetEndPoint(1).IsAlmostEqualTo(trimmedSegment.GetEndPoint(0)))
                    {
                        endParamToEvaluate = 3.0 / 4.0;
                    }
                    else
                    {
                        endParamToEvaluate = 1.0 / 4.0;
                    }
                }
                XYZ parallelVec = (adjacentFilletSeg.Center - adjacentFilletSeg.Evaluate(endParamToEvaluate, true)).Normalize();
                XYZ trimmedSegmentDirNormal = adjacentFilletSeg.Normal.Normalize();
                XYZ normalNormalDir = trimmedSegmentDirNormal.CrossProduct(sameSegment.Direction.Normalize()).Normalize();

                if (DoubleUtils.IsLessThan(normalNormalDir.DotProduct(parallelVec), 0, 1.0e-9))
                {
                    normalNormalDir *= -1;
                }
                return normalNormalDir;
            }

            return new XYZ();
        }
        /// <summary>
        /// Puts a point at every corner of each position's segments: start of the first, each
        /// junction, end of the last, sharing one point between a closed contour's start and end.
        /// Single and FixedNumber layouts count how many points landed on fillets and stop once
        /// that equals the bar count; surplus corner points are removed afterwards.
        /// </summary>
        void placePointsOnSegmentsEnds(Rebar rebarToCompute, Rebar rebarTarget, XYZ barPlaneNorm, ref List<List<BarSegmentData>> allBarsSegmentsData, ref bool allBarsWerePlaced, ref int nbOfPlacedBars)
        {
            // -1 never equals a count, so layouts other than Single and FixedNumber place every
            // corner.
            int nbOfPointsToPlace = -1;
            if (rebarToCompute.LayoutRule == RebarLayoutRule.Single)
            {
                nbOfPointsToPlace = 1;
            }
            else if (rebarToCompute.LayoutRule == RebarLayoutRule.FixedNumber)
            {
                nbOfPointsToPlace = rebarToCompute.NumberOfBarPositions;
            }
            foreach (List<BarSegmentData> barSegmentDatas in allBarsSegmentsData)
            {
                // nbOfPlacedBars is reset per position, so the caller receives the count of the
                // last position handled.
                int nbOfPlacedSegments = 0;
                nbOfPlacedBars = 0;
                bool isClosedContour = RebarMorphedServer.isClosedContour(barSegmentDatas);
                for (int i = 0; i < barSegmentDatas.Count; i++)
                {
                    if (i == 0) // first segment
                    {
                        if (isClosedContour)
                        {
                            bool placedOnStartFillet = false;
                            // The closed contour's first corner is computed once against the last
                            // segment and written to both the first start and the last end, so
                            // they are the same point.
                            KeyValuePair<XYZ, XYZ> ptAndStartOffsetDir = getPointAndDirectionOnCorner(barSegmentDatas[i], barSegmentDatas.Last(), barPlaneNorm, 0, true, true, true, out placedOnStartFillet);
                            if (placedOnStartFillet && !barSegmentDatas[0].StartPlacedInFillet)
                            {
                                nbOfPlacedSegments++;
                            }

                            barSegmentDatas[0].PntOnStartCorner = ptAndStartOffsetDir.Key;
                            barSegmentDatas[0].StartOffsetDir = ptAndStartOffsetDir.Value;
                            barSegmentDatas[0].StartPlacedInFillet = placedOnStartFillet;
                            barSegmentDatas[barSegmentDatas.Count - 1].PntOnEndCorner = ptAndStartOffsetDir.Key;
                            barSegmentDatas[barSegmentDatas.Count - 1].EndOffsetDir = ptAndStartOffsetDir.Value;
                            barSegmentDatas[barSegmentDatas.Count - 1].EndPlacedInFillet = placedOnStartFillet;
                            nbOfPlacedBars++;
                            if (nbOfPointsToPlace == nbOfPlacedSegments)
                            {
                                allBarsWerePlaced = true;
                                break;
                            }
                        }
                        else
                        {
                            // if this segment was not meant to be distributed on a fillet, don't place the bar on the fillet
                            bool placedOnFilletLocal = false;
                            // An open start is computed with no neighbour, which offsets the point
                            // along the first segment instead of placing it on a bisector.
                            KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir2 = getPointAndDirectionOnCorner(barSegmentDatas[i], null, barPlaneNorm, 0, true, false, true, out placedOnFilletLocal);
                            barSegmentDatas[i].PntOnStartCorner = ptAndBarOffsetDir2.Key;
                            barSegmentDatas[i].StartOffsetDir = ptAndBarOffsetDir2.Value;
                            barSegmentDatas[i].StartPlacedInFillet = placedOnFilletLocal;
                            nbOfPlacedBars++;
                            if (placedOnFilletLocal)
                            {
                                nbOfPlacedSegments++;
                                if (nbOfPlacedSegments == nbOfPointsToPlace)
                                {
                                    allBarsWerePlaced = true;
                                    break;
                                }
                            }
                        }
                    }

                    // A closed contour's last end was already set with the first start.
                    if (i == barSegmentDatas.Count - 1 && isClosedContour)
                    {
                        continue;
                    }

                    bool placedOnFillet = false;
                    // The last segment has no neighbour and is the only end where 90-degree fillet
                    // trimming and set-end directions apply.
                    KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir = getPointAndDirectionOnCorner(barSegmentDatas[i], i == barSegmentDatas.Count - 1 ? null : barSegmentDatas[i + 1], barPlaneNorm, 1, i == barSegmentDatas.Count - 1, false, i == barSegmentDatas.Count - 1, out placedOnFillet);
                    nbOfPlacedBars++;
                    barSegmentDatas[i].PntOnEndCorner = ptAndBarOffsetDir.Key;
                    if (i < barSegmentDatas.Count - 1)
                    {
                        barSegmentDatas[i + 1].PntOnStartCorner = ptAndBarOffsetDir.Key;
                    }
                    barSegmentDatas[i].EndOffsetDir = ptAndBarOffsetDir.Value;
                    if (i < barSegmentDatas.Count - 1)
                    {
                        barSegmentDatas[i + 1].StartOffsetDir = ptAndBarOffsetDir.Value;
                    }
                    barSegmentDatas[i].EndPlacedInFillet = placedOnFillet;
                    if (i < barSegmentDatas.Count - 1)
                    {
                        barSegmentDatas[i + 1].StartPlacedInFillet = placedOnFillet;
                    }
                    if (placedOnFillet)
                    {
                        nbOfPlacedSegments++;
                        if (nbOfPlacedSegments == nbOfPointsToPlace)
                        {
                            allBarsWerePlaced = true;
                            break;
                        }
                    }
                }

                // Handles the case of smaller diameters for rebar that need GetPointAndDirectionOnCorner to measure the diameter of the host rebar. This 
                // implementation iterates a second time over the rebar.
                if (nbOfPointsToPlace > 0 && nbOfPlacedBars > nbOfPointsToPlace)
                {
                    allBarsWerePlaced = true;
                    int diff = nbOfPlacedBars - nbOfPointsToPlace;

                    // remove the last points placed on segments at a corner that was only assigned because GetPointAndDirectionOnCorner measured the diameter
                    if (!barSegmentDatas.Last().EndPlacedInFillet && barSegmentDatas.Last().PntOnEndCorner != null)
                    {
                        barSegmentDatas.Last().PntOnEndCorner = null;
                        barSegmentDatas.Last().EndOffsetDir = null;
                        diff--;
                        if (isClosedContour)
                        {
                            barSegmentDatas[0].PntOnStartCorner = null;
                            barSegmentDatas[0].PntOnEndCorner = null;
                        }
                    }
                    if (diff != 0 && !barSegmentDatas[0].StartPlacedInFillet && barSegmentDatas[0].PntOnStartCorner != null) // do not remove points here that are placed at the very first corner
                    {
                        barSegmentDatas[0].PntOnStartCorner = null;
                        barSegmentDatas[0].StartPlacedInFillet = false;
                        diff--;
                    }
                    if (diff != 0)
                    {
                        for (int i = barSegmentDatas.Count - 1; i > 0; i--)
                        {
                            if (!barSegmentDatas[i].StartPlacedInFillet && barSegmentDatas[i].PntOnStartCorner != null)
                            {
                                barSegmentDatas[i].PntOnStartCorner = null;
                                barSegmentDatas[i].PntOnEndCorner = null;
                                barSegmentDatas[i - 1].PntOnEndCorner = null;
                                barSegmentDatas[i - 1].EndOffsetDir = null;
                                diff--;
                                if (diff == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        // returns a point and bar offset direction
        KeyValuePair<XYZ, XYZ> getPointAndDirectionOnCorner(BarSegmentData segment, BarSegmentData nextSegment, XYZ barPlaneNorm, int iEnd, bool make90DegreeFillet, bool closedContour, bool isFirstOrLastBarInSet, out bool placedOnFillet)
        {
            // Offset, zero-offset side and interior direction are read from the first or last
            // entry of the segment's lists, depending on which end is handled.
            double offset = iEnd == 0 ? segment.Offsets.First() : segment.Offsets.Last();
            bool distributeOnInterior = iEnd == 0 ? segment.UseDefaultInteriorDirection.First() : segment.UseDefaultInteriorDirection.Last();
            XYZ interiorDir = iEnd == 0 ? segment.InteriorDirections.First() : segment.InteriorDirections.Last();

            // The fillet path is tried at every end corner, at an open start with no neighbour,
            // and at a closed start that has a fillet on either side; the other starts go straight
            // to the corner point below.
            placedOnFillet = false;

            // line is not meant to be distributed on the next/previous segment so distribute on fillets. Also do it for the first segment if it's a closed contour since it's going to be
            // distributed at its end point by the second call to this function
            if ((iEnd == 0 && nextSegment == null && !closedContour) 
                || (iEnd == 0 & closedContour && (segment.StartFillet != null || nextSegment.EndFillet != null))
                || iEnd == 1) 
            {
                // A fillet is used only with zero offset and when it bows toward the chosen
                // interior side, judged by the centre-minus-point vector near that end (0.6 at the
                // start, 0.4 at the end).
                Arc fillet = iEnd == 0 ? segment.StartFillet as Arc : segment.EndFillet as Arc;
                int endOfFillet = iEnd;
                if (fillet != null)
                {
                    if (MathUtils.AlmostEqual(offset, 0))
                    {
                        XYZ orientedInteriorDir = interiorDir * (distributeOnInterior ? 1 : -1);
                        XYZ v1 = fillet.Center - fillet.Evaluate(iEnd == 0 ? 0.6 : 0.4, true);
                        // don't select this fillet if the overall direction of that fillet segment is facing the opposite interior direction
                        if (MathUtils.isStrictlyGreatherThan(v1.DotProduct(orientedInteriorDir), 0))
                        {
                            bool forbidFilletSelection = false;
                            if (iEnd == 1 && nextSegment != null)
                            {
                                // At a junction the fillet is refused when the next segment has an
                                // offset or its chosen side faces away from this fillet, so two
                                // opposing sides do not both claim it.
                                if (MathUtils.AlmostEqual(nextSegment.Offsets[0], 0))
                                {
                                    // goal of this code is in case the the two fillets have distribution facing the opposite direction
                                    // we don't want to place a point on the second fillet in that case
                                    bool storedInteriorDirDefault = nextSegment.UseDefaultInteriorDirection.First();
                                    XYZ nextInteriorDirection = nextSegment.InteriorDirections.First() * (storedInteriorDirDefault ? 1 : -1);
                                    if (MathUtils.isStrictlyLessThan(v1.DotProduct(nextInteriorDirection), 0))
                                    {
                                        forbidFilletSelection = true;
                                    }
                                }
                                else
                                {
                                    forbidFilletSelection = true;
                                }
                            }
                            if (!forbidFilletSelection)
                            {
                                placedOnFillet = true;
                            }
                        }
                    }
                }
                // special case where it is an open contour is a closed set and the first fillet has an offset, and point was not yet distributed on the last fillet
                // make an exception in this cas because the offseted start fillet makes it so the last fillet of the chain is not well oriented to be detected by code
                // In other words, let us distribute another point on this last fillet to cover for this scenario
                else if (closedContour)
                {
                    // Closed-contour start with no usable start fillet: the last segment's end
                    // fillet is tried instead and treated as that fillet's end 1.
                    fillet = nextSegment.EndFillet as Arc;
                    if (fillet != null && MathUtils.AlmostEqual(offset, 0))
                    {
                        XYZ orientedInteriorDir = interiorDir * (distributeOnInterior ? 1 : -1);
                        XYZ v1 = fillet.Center - fillet.Evaluate(iEnd == 0 ? 0.6 : 0.4, true);
                        if (MathUtils.isStrictlyGreatherThan(v1.DotProduct(orientedInteriorDir), 0))
                        {
                            endOfFillet = 1;
                            placedOnFillet = true;
                        }
                    }
                }

                if (placedOnFillet)
                {
                    if (make90DegreeFillet)
                    {
                        // Fillets longer than a quarter circle, other than half circles, are cut
                        // to a quarter: radius 10 and 135 degrees give length 23.56 against 15.71,
                        // so p = 0.667, keeping [0.333, 1] for end 0 or [0, 0.667] for end 1.
                        // MakeBound changes the arc object the segment data holds.
                        double arcLen = fillet.ApproximateLength;
                        double arcLenWith90 = fillet.Radius * 2 * Math.PI / 4;
                        if (MathComparisonUtils.IsGreaterThan(arcLen, arcLenWith90) && !MathComparisonUtils.IsAlmostEqual(arcLen, arcLenWith90*2))
                        {
                            double normParam = arcLenWith90 / arcLen;
                            if (endOfFillet == 0)
                            {
                                normParam = 1 - normParam;
                                fillet.MakeBound(fillet.ComputeRawParameter(normParam), fillet.ComputeRawParameter(1));
                            }
                            else
                            {
                                fillet.MakeBound(fillet.ComputeRawParameter(0), fillet.ComputeRawParameter(normParam));
                            }
                        }
                    }
                    // The point is the fillet midpoint moved perpendicular to the fillet within
                    // its plane by the touching-bars distance, e.g. 6 + 8 = 14.
                    XYZ ptOnArc = fillet.Center;
                    Plane pArc = Plane.CreateByNormalAndOrigin(fillet.Normal, fillet.Center);
                    Arc circle = Arc.Create(pArc, RebarToComputeDiameter / 2, 0, Math.PI * 2);
                    XYZ ptOnFillet = CurveUtils.getCurveTangent(fillet, 0.5);
                    ptOnArc = fillet.Evaluate(0.5, true);
                    XYZ movePointOnBarArc = fillet.Normal.Normalize().CrossProduct(ptOnFillet).Normalize();
                    movePointOnBarArc *= RebarToComputeDiameter / 2 + RebarTargetDiameter / 2;
                    ptOnArc += movePointOnBarArc;
                    XYZ barOffsetDir = movePointOnBarArc;
                    // At the set's first or last bar of an open contour, the direction is the
                    // chosen interior side instead of the radial shift.
                    if ((isFirstOrLastBarInSet && !closedContour))
                    {
                        barOffsetDir = distributeOnInterior ? interiorDir : -1 * interiorDir; // make host rebar configuration
                    }

                    KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir = new KeyValuePair<XYZ, XYZ>(ptOnArc, barOffsetDir);
                    return ptAndBarOffsetDir;
                }
            }            

            // Without a fillet, the point starts at the sharp corner of the untrimmed curve.
            Curve untrimmedCurve = (iEnd == 0 ? segment.UntrimmedSegments.First() : segment.UntrimmedSegments.Last()).Clone();
            XYZ pntToSetConstraint = untrimmedCurve.GetEndPoint(iEnd);
            XYZ barOffsetDir2 = new XYZ();

            if (nextSegment == null)
            {
                // No neighbour: the point is moved along the segment and the direction comes from
                // its interior side.
                offsetFromSegment(segment, iEnd, offset, distributeOnInterior, ref pntToSetConstraint, out barOffsetDir2);
                KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir2 = new KeyValuePair<XYZ, XYZ>(pntToSetConstraint, barOffsetDir2);
                return ptAndBarOffsetDir2;
            }

            // Each side's direction is flipped for a negative offset, or for zero offset when the
            // default side is not wanted.
            XYZ prevInteriorDir = segment.InteriorDirections.Last();
            XYZ nextInteriorDir = nextSegment.InteriorDirections.First();
            if (MathComparisonUtils.IsAlmostZero(segment.Offsets.Last()))
            {
                if (!segment.UseDefaultInteriorDirection.Last())
                {
                    prevInteriorDir *= -1;
                }
            }
            else 
            {
                if (MathComparisonUtils.IsLessThan(segment.Offsets.Last(), 0))
                {
                    prevInteriorDir *= -1;
                }
            }
            if (MathComparisonUtils.IsAlmostZero(nextSegment.Offsets[0]))
            {
                if (!nextSegment.UseDefaultInteriorDirection[0])
                {
                    nextInteriorDir *= -1;
                }
            }
            else
            {
                if (MathComparisonUtils.IsLessThan(nextSegment.Offsets[0], 0))
                {
                    nextInteriorDir *= -1;
                }
            }
            // The direction is the normalized sum of the two sides, e.g. (1,0,0) and (0,1,0) give
            // (0.707, 0.707, 0).
            XYZ midBisectorDir = (prevInteriorDir + nextInteriorDir).Normalize();
            barOffsetDir2 = midBisectorDir;

            KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir3 = new KeyValuePair<XYZ, XYZ>(pntToSetConstraint, barOffsetDir2);
            return ptAndBarOffsetDir3;
        }



        /// <summary>
        /// Uses a BarSegmentData to offset pnt along untrimmed direction and will update barOffsetDir to the corresponding direction
        /// </summary>
        void offsetFromSegment(BarSegmentData segment, int segEnd, double userOffset, bool distributeOnInterior, ref XYZ pnt, out XYZ offsetDir)
        {
            // For an arc end, the interior direction is recomputed as the vector to its centre at
            // that end.
            offsetDir = new XYZ();
            XYZ interiorDir = segEnd == 0 ? segment.InteriorDirections.First() : segment.InteriorDirections.Last();
            Arc arcSegment = segEnd == 0 ? segment.UntrimmedSegments.First() as Arc : segment.UntrimmedSegments.Last() as Arc;
            if (arcSegment != null)
            {
                interiorDir = (arcSegment.Center - arcSegment.Evaluate(segEnd, true)).Normalize();
            }

            // Zero offset follows the chosen side; a positive offset keeps the interior direction
            // and a negative one reverses it.
            if (MathComparisonUtils.IsAlmostZero(userOffset))
            {
                offsetDir = distributeOnInterior ? interiorDir : -1 * interiorDir;
            }
            else if (MathComparisonUtils.IsGreaterThan(userOffset, 0))
            {
                offsetDir = interiorDir;
            }
            else
            {
                offsetDir = -1 * interiorDir;
            }

            // The tangent at end 1 is reversed so the move always goes into the segment.
            Curve untrimmedCurve = segEnd == 0 ? segment.UntrimmedSegments.First() : segment.UntrimmedSegments.Last();
            XYZ derivative = CurveUtils.getCurveTangent(untrimmedCurve, segEnd);
            if (segEnd == 1 )
            {
                derivative *= -1;
            }

            // Move along the segment: half the computed diameter normally, the touching-bars
            // distance next to a perpendicular neighbour, and a full target diameter plus the half
            // diameter at a closed-contour end; diameters 12 and 16 give 6, 14 and 22.
            double stackSep = RebarToComputeDiameter / 2;
            if ((segEnd == 0 && segment.isFirstReinfedSegAndPrevIsAt90Degrees) ||
                (segEnd == 1 && segment.isLastReinfedSegAndNextIsAt90Degrees))
            {
                stackSep = RebarTargetDiameter / 2 + RebarToComputeDiameter / 2;
            }
            if ((segEnd == 0 && segment.IsFirstSegmentOfAClosedContour) ||
                (segEnd == 1 && segment.IsLastSegmentOfAClosedContour))
            {
                stackSep = RebarTargetDiameter + RebarToComputeDiameter / 2;
            }
            pnt += derivative * stackSep;
        }

        /// <summary>
        /// Places points on the untrimmed segments.
        /// Does not place points on trimmedCorners that were placed on the untrimmed segments'ends
        /// </summary>
        void placeInteriorPoints(Rebar rebarToCompute, int nbOfPlacedBars, ref List<List<BarSegmentData>> allBarsSegmentsData, out string strErr, out IList<Curve> distributionPath)
        {
            // Dispatches by layout; Single and any unlisted layout add no interior points.
            strErr = "";
            distributionPath = null;
            if (rebarToCompute.LayoutRule == RebarLayoutRule.FixedNumber)
            {
                placeInteriorPointsFixedNumber(rebarToCompute, nbOfPlacedBars, ref allBarsSegmentsData, out strErr);
            }
            else if (rebarToCompute.LayoutRule == RebarLayoutRule.MinimumClearSpacing)
            {
                placeInteriorPointsMinimumClearSpacing(rebarToCompute, ref allBarsSegmentsData, out strErr);
            }
            else if (rebarToCompute.LayoutRule == RebarLayoutRule.MaximumSpacing)
            {
                placeInteriorPointsMaximumOrFixedSpacing(rebarToCompute, ref allBarsSegmentsData, out strErr);
            }
            else if (rebarToCompute.LayoutRule == RebarLayoutRule.CustomSpacing || rebarToCompute.LayoutRule == RebarLayoutRule.NumberWithSpacing)
            {
                placeInteriorPointsCustomSpacingOrNumberWithSpacing(rebarToCompute, ref allBarsSegmentsData, out strErr, out distributionPath);
            }
        }

        /// <summary>
        /// Custom spacing and number-with-spacing: each position's entries are merged into one
        /// curve chain with bends rounded, cut to the corner points; spacings measured on the
        /// longest chain become normalized parameters per curve, which are applied to every
        /// position's matching curve. The longest chain is also returned as the distribution path.
        /// </summary>
        void placeInteriorPointsCustomSpacingOrNumberWithSpacing(Rebar rebarToCompute, ref List<List<BarSegmentData>> allBarsSegmentsData, out string strErr, out IList<Curve> distributionPath)
        {
            strErr = "";
            distributionPath = null;

            // Closed-contour status is read from the first position before the merge changes it.
            bool isClosedContour = RebarMorphedServer.isClosedContour(allBarsSegmentsData[0]);

            // prepare the allBarsSegmentsData to do the operation
            for (int i = 0; i < allBarsSegmentsData.Count; i++)
            {
                if (allBarsSegmentsData[i].Count == 0)
                {
                    // A position with no entries ends the step with no error and no points.
                    return;
                }

                if (allBarsSegmentsData[i].Count == 1)
                {
                    continue;
                }

                // Make one untrimmed curve and keep each interiorDir
                for (int j = 1; j < allBarsSegmentsData[i].Count; j++)
                {
                    // Every later entry's curves and their per-curve lists are appended to entry 0
                    // so the parallel lists stay aligned.
                    for (int k = 0; k < allBarsSegmentsData[i][j].UntrimmedSegments.Count; k++)
                    {
                        allBarsSegmentsData[i][0].UntrimmedSegments.Add(allBarsSegmentsData[i][j].UntrimmedSegments[k]);
                        allBarsSegmentsData[i][0].InteriorDirections.Add(allBarsSegmentsData[i][j].InteriorDirections[k]);
                        allBarsSegmentsData[i][0].UseDefaultInteriorDirection.Add(allBarsSegmentsData[i][j].UseDefaultInteriorDirection[k]);
                        allBarsSegmentsData[i][0].Offsets.Add(allBarsSegmentsData[i][j].Offsets[k]);
                    }
                }
                // get last of last
                allBarsSegmentsData[i][0].EndFillet = allBarsSegmentsData[i].Last().EndFillet;
                // Entry 0 takes end-side corner data and flags from the last entry before the
                // others are removed.
                allBarsSegmentsData[i][0].PntOnEndCorner = allBarsSegmentsData[i].Last().PntOnEndCorner;
                allBarsSegmentsData[i][0].EndOffsetDir = allBarsSegmentsData[i].Last().EndOffsetDir;
                allBarsSegmentsData[i][0].EndPlacedInFillet = allBarsSegmentsData[i].Last().EndPlacedInFillet;
                allBarsSegmentsData[i][0].isLastReinfedSegAndNextIsAt90Degrees = allBarsSegmentsData[i].Last().isLastReinfedSegAndNextIsAt90Degrees;
                allBarsSegmentsData[i][0].IsLastSegmentOfAClosedContour = allBarsSegmentsData[i].Last().IsLastSegmentOfAClosedContour;
                allBarsSegmentsData[i].RemoveRange(1, allBarsSegmentsData[i].Count - 1);

                // replace any circle intersection with Fillets
                for (int k = 0; k < allBarsSegmentsData[i][0].UntrimmedSegments.Count - 1; k++)
                {
                    // A junction gets a fillet when both sides have zero offset, use the default
                    // side and meet at an angle (end and start derivatives differ).
                    if (allBarsSegmentsData[i][0].UseDefaultInteriorDirection[k] && allBarsSegmentsData[i][0].UseDefaultInteriorDirection[k + 1]
                        && MathComparisonUtils.IsAlmostZero(allBarsSegmentsData[i][0].Offsets[k]) && MathComparisonUtils.IsAlmostZero(allBarsSegmentsData[i][0].Offsets[k + 1]))
                    {
                        XYZ k01Dir = allBarsSegmentsData[i][0].UntrimmedSegments[k].ComputeDerivatives(1, true).BasisX;
                        XYZ kPlus1_0Dir = allBarsSegmentsData[i][0].UntrimmedSegments[k + 1].ComputeDerivatives(0, true).BasisX;
                        if (!k01Dir.IsAlmostEqualTo(kPlus1_0Dir))
                        {
                            Rebar targetRebar = getTargetRebar(rebarToCompute);
                            double diameter = 0.0;
                            RebarBarType barType = targetRebar.Document.GetElement(targetRebar.GetTypeId()) as RebarBarType;
                            if (barType == null)
                            {
                                return;
                            }

                            RebarShape shape = targetRebar.Document.GetElement(targetRebar.GetAllRebarShapeIds().FirstOrDefault()) as RebarShape; // rebar will only have one shape
                            if (shape == null)
                            {
                                return;
                            }

                            // Radius of the inserted fillet is half the target's standard or
                            // stirrup bend diameter, by shape style, minus half the computed bar's
                            // diameter, e.g. 96 / 2 - 6 = 42.
                            if (shape.RebarStyle == RebarStyle.Standard)
                            {
                                diameter = barType.StandardBendDiameter / 2;
                            }
                            else
                            {
                                diameter = barType.StirrupTieBendDiameter / 2;
                            }

                            RebarBarType barTypeCompute = rebarToCompute.Document.GetElement(rebarToCompute.GetTypeId()) as RebarBarType;
                            if (barTypeCompute == null)
                            {
                                return;
                            }
                            diameter = diameter - barTypeCompute.BarModelDiameter / 2;
                            // A fillet that cannot be built fails the step with the set-end offset
                            // message.
                            Arc fillet = ReinfUtilitiesWrapper.ComputeFilletBetweenCurves(allBarsSegmentsData[i][0].UntrimmedSegments[k], allBarsSegmentsData[i][0].UntrimmedSegments[k + 1], diameter) as Arc;
                            if (fillet == null)
                            {
                                strErr = Resources.string_invalid_offset_for_start_or_end_of_set;
                                return;
                            }
                            // Both neighbours are cut back to the fillet's ends and the fillet is
                            // inserted between them with its own direction to centre, default side
                            // and zero offset; k skips over it.
                            Autodesk.Revit.DB.IntersectionResult ir = allBarsSegmentsData[i][0].UntrimmedSegments[k].Project(fillet.GetEndPoint(0));
                            Autodesk.Revit.DB.IntersectionResult ir2 = allBarsSegmentsData[i][0].UntrimmedSegments[k + 1].Project(fillet.GetEndPoint(1));
                            if (ir != null && ir2 != null)
                            {
                                allBarsSegmentsData[i][0].UntrimmedSegments[k].MakeBound(allBarsSegmentsData[i][0].UntrimmedSegments[k].GetEndParameter(0), ir.Parameter);
                                allBarsSegmentsData[i][0].UntrimmedSegments[k + 1].MakeBound(ir2.Parameter, allBarsSegmentsData[i][0].UntrimmedSegments[k + 1].GetEndParameter(1));
                                allBarsSegmentsData[i][0].UntrimmedSegments.Insert(k + 1, fillet);
                                allBarsSegmentsData[i][0].InteriorDirections.Insert(k + 1, fillet.Center - fillet.Evaluate(0.5, true));
                                allBarsSegmentsData[i][0].UseDefaultInteriorDirection.Insert(k + 1, true);
                                allBarsSegmentsData[i][0].Offsets.Insert(k + 1, 0);
                                k = k + 1;
                            }
                        }
                    }
                }
            }

            // reduce the untrimmed curves to the good length
            foreach (List<BarSegmentData> barSegmentDatas in allBarsSegmentsData)
            {
                // The chain is cut from the start corner point to the end corner point, so spacing
                // is measured between the set's end bars.
                Curve curveToCutOff = barSegmentDatas[0].UntrimmedSegments[0];
                Autodesk.Revit.DB.IntersectionResult ir = curveToCutOff.Project(barSegmentDatas[0].PntOnStartCorner);
                if (ir == null)
                {
                    strErr = Resources.string_incorrect_number_with_spacing;
                    return;
                }
                curveToCutOff.MakeBound(ir.Parameter, curveToCutOff.GetEndParameter(1));
                curveToCutOff = barSegmentDatas[0].UntrimmedSegments.Last();
                ir = curveToCutOff.Project(barSegmentDatas[0].PntOnEndCorner);
                if (ir == null)
                {
                    strErr = Resources.string_incorrect_number_with_spacing;
                    return;
                }
                curveToCutOff.MakeBound(curveToCutOff.GetEndParameter(0), ir.Parameter);
            }

            // find bar with largest untrimmed length
            double maxUntrimmedLength = 0;
            // After the merge each position has one entry; the position with the longest chain
            // sets the spacings.
            int maxBarSegmentsDataIdx = 0;
            for (int i = 0; i < allBarsSegmentsData.Count; i++)
            {
                if (allBarsSegmentsData[i].Count != 1)
                {
                    return;
                }
                double len = 0;
                foreach (Curve curve in allBarsSegmentsData[i][0].UntrimmedSegments)
                {
                    len += curve.Length;
                }
                if (MathComparisonUtils.IsGreaterThan(len, maxUntrimmedLength))
                {
                    maxUntrimmedLength = len;
                    maxBarSegmentsDataIdx = i;
                }
            }

            // Number-with-spacing repeats MaxSpacing N - 1 times; custom spacing evaluates the
            // layout formula over the longest chain's length.
            IList<double> spacings = new List<double>();
            if (rebarToCompute.LayoutRule == RebarLayoutRule.NumberWithSpacing)
            {
                for (int k = 0; k < (rebarToCompute.NumberOfBarPositions - 1); k++)
                {
                    spacings.Add(rebarToCompute.MaxSpacing);
                }
            }
            else
            {
                spacings = Rebar.ComputeSpacingsBetweenBars(rebarToCompute.Document, rebarToCompute.GetLayoutFormula(false), maxUntrimmedLength);
            }

            if (spacings.Count >= 1001)
            {
                strErr = Resources.string_too_many_bars;
                return;
            }
            // Spacings summing to zero or exceeding the chain length fail, e.g. 5 bars at spacing
            // 30 need 120 and a 100-long chain is too short.
            double totalSpacing = spacings.Sum();
            if (MathUtils.AlmostEqual(totalSpacing, 0) || MathUtils.isStrictlyLessThan(maxUntrimmedLength, totalSpacing))
            {
                strErr = Resources.string_incorrect_number_with_spacing;
                return;
            }

            // Build path to distribute bars
            List<List<double>> normParamOnEachSeg = new List<List<double>>();
            // Spacings are turned into normalized parameters per curve: curves of length 100 and
            // 50 with spacings 40, 40, 40 give 0.4 and 0.8 on curve 0, then the remaining 20 carry
            // to curve 1 as 20 / 50 = 0.4.
            int currSegIdx = 0;
            Curve currSeg = allBarsSegmentsData[maxBarSegmentsDataIdx][0].UntrimmedSegments[currSegIdx];
            double prevSegLen = currSeg.ApproximateLength;
            double cumulNormParam = 0;
            double currSegCumulLenRemaining = prevSegLen;
            normParamOnEachSeg.Add(new List<double>());
            foreach (double space in spacings)
            {
                if (MathComparisonUtils.IsLessThanOrAlmostEqual(space, currSegCumulLenRemaining))
                {
                    double normParam = space / prevSegLen;
                    cumulNormParam += normParam;
                    normParamOnEachSeg.Last().Add(cumulNormParam);
                    currSegCumulLenRemaining -= space;
                    continue;
                }

                // A spacing that overruns the current curve carries its rest into the following
                // curves until one can hold it.
                double spaceRemaining = space - currSegCumulLenRemaining;
                ++currSegIdx;
                for (; currSegIdx < allBarsSegmentsData[maxBarSegmentsDataIdx][0].UntrimmedSegments.Count; currSegIdx++)
                {
                    normParamOnEachSeg.Add(new List<double>());
                    currSeg = allBarsSegmentsData[maxBarSegmentsDataIdx][0].UntrimmedSegments[currSegIdx];
                    cumulNormParam = 0;
                    prevSegLen = currSeg.ApproximateLength;
                    currSegCumulLenRemaining = prevSegLen;
                    if (MathComparisonUtils.IsLessThanOrAlmostEqual(spaceRemaining, currSegCumulLenRemaining))
                    {
                        double normParam = spaceRemaining / prevSegLen;
                        cumulNormParam += normParam;
                        normParamOnEachSeg.Last().Add(cumulNormParam);
                        currSegCumulLenRemaining -= spaceRemaining;
                        break;
                    }
                    else
                    {
                        spaceRemaining -= prevSegLen;
                    }
                }
            }

            // place bars on all segment on the maxLength updated bar segments data
            for (int k = 0; k < allBarsSegmentsData.Count; k++)
            {
                // The same normalized parameters are evaluated on each position's curve of the
                // same index, so points fall at proportional places on shorter or longer chains.
                for (int i = 0; i < allBarsSegmentsData[maxBarSegmentsDataIdx][0].UntrimmedSegments.Count; i++)
                {
                    if (i >= normParamOnEachSeg.Count)
                    {
                        break;
                    }
                    IList<KeyValuePair<XYZ, XYZ>> pntsAndBarOffsetDir = distributeOnTangentSegment(allBarsSegmentsData[k][0], normParamOnEachSeg[i], i);
                    if (pntsAndBarOffsetDir == null)
                    {
                        return;
                    }
                    foreach (KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir in pntsAndBarOffsetDir)
                    {
                        allBarsSegmentsData[k][0].OtherPointsOnSegment.Add(ptAndBarOffsetDir.Key);
                        allBarsSegmentsData[k][0].OtherPointsOffsetDir.Add(ptAndBarOffsetDir.Value);
                    }
                }

                // last point to be moved to the end
                bool moveLastPointToEnd = false;
                // When the bar count is fixed, the last computed point becomes the end corner
                // point.
                if (rebarToCompute.LayoutRule == RebarLayoutRule.NumberWithSpacing)
                {
                    moveLastPointToEnd = true;
                }
                else if (rebarToCompute.LayoutRule == RebarLayoutRule.CustomSpacing && rebarToCompute.IsCustomSpacingWithPredefinedNumberOfBars())
                {
                    moveLastPointToEnd = true;
                }
                if (moveLastPointToEnd)
                {
                    allBarsSegmentsData[k][0].PntOnEndCorner = allBarsSegmentsData[k][0].OtherPointsOnSegment.Last();
                    allBarsSegmentsData[k][0].EndOffsetDir = allBarsSegmentsData[k][0].OtherPointsOffsetDir.Last();
                    allBarsSegmentsData[k][0].OtherPointsOnSegment.RemoveAt(allBarsSegmentsData[k][0].OtherPointsOnSegment.Count - 1);
                    allBarsSegmentsData[k][0].OtherPointsOffsetDir.RemoveAt(allBarsSegmentsData[k][0].OtherPointsOffsetDir.Count - 1);
                    continue;
                }

                // remove last point computed
                allBarsSegmentsData[k][0].OtherPointsOnSegment.RemoveAt(allBarsSegmentsData[k][0].OtherPointsOnSegment.Count - 1);
                allBarsSegmentsData[k][0].OtherPointsOffsetDir.RemoveAt(allBarsSegmentsData[k][0].OtherPointsOffsetDir.Count - 1);
                if (isClosedContour)
                {
                    allBarsSegmentsData[k][0].PntOnEndCorner = null; // no end point cause closed contour
                }
            }

            // distribution path is the length of the max bar
            distributionPath = new List<Curve>();
            // Clones of the longest chain's curves form the distribution path.
            foreach (Curve curve in allBarsSegmentsData[maxBarSegmentsDataIdx][0].UntrimmedSegments)
            {
                distributionPath.Add(curve.Clone());
            }

        }

        /// <summary>
        /// Points left after the corners are split evenly over the segments, with the remainder
        /// going to the first ones: 10 bars, 5 corners, 3 segments give 2, 2, 1. nbOfPlacedBars
        /// comes from the last position handled by the corner step.
        /// </summary>
        void placeInteriorPointsFixedNumber(Rebar rebarToCompute, int nbOfPlacedBars, ref List<List<BarSegmentData>> allBarsSegmentsData, out string strErr)
        {
            strErr = "";
            if (allBarsSegmentsData == null || allBarsSegmentsData.Count == 0 || allBarsSegmentsData[0] == null || allBarsSegmentsData[0].Count == 0)
            {
                return;
            }

            int nbOfPointsLeftToPlace = rebarToCompute.NumberOfBarPositions - nbOfPlacedBars;
            int remainder = 0;
            int nbOfPointsPerUntrimmedCurves = Math.DivRem(nbOfPointsLeftToPlace, allBarsSegmentsData[0].Count(), out remainder);

            foreach (List<BarSegmentData> barSegmentDatas in allBarsSegmentsData)
            {
                int remainderLocal = remainder;
                for (int i = 0; i < barSegmentDatas.Count; i++)
                {
                    // The first segment whose share is zero stops the loop, since every later
                    // share is zero too.
                    int nbOfPointsLeftOnThisSeg = remainderLocal > 0 ? nbOfPointsPerUntrimmedCurves + 1 : nbOfPointsPerUntrimmedCurves;
                    remainderLocal--;
                    if (nbOfPointsLeftOnThisSeg == 0)
                    {
                        break;
                    }
                    // No fixed spacing means points at equal fractions 1 / (n + 1) between the
                    // segment's corner points.
                    IList<KeyValuePair<XYZ, XYZ>> pntsAndBarOffsetDir = distributeOnSegment(barSegmentDatas[i], nbOfPointsLeftOnThisSeg, null, out strErr);
                    if (pntsAndBarOffsetDir == null)
                    {
                        return;
                    }
                    foreach (KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir in pntsAndBarOffsetDir)
                    {
                        barSegmentDatas[i].OtherPointsOnSegment.Add(ptAndBarOffsetDir.Key);
                        barSegmentDatas[i].OtherPointsOffsetDir.Add(ptAndBarOffsetDir.Value);
                    }
                }
            } 
        }

        void placeInteriorPointsMinimumClearSpacing(Rebar rebarToCompute, ref List<List<BarSegmentData>> allBarsSegmentsData, out string strErr)
        {
            // Segment lengths come from the position with the longest trimmed run per segment,
            // measured between its corner points; the same count per segment is then used for
            // every position.
            strErr = "";
            // distribute bars on all segments in order of the longest trimmed segment
            List<KeyValuePair<int, double>> untrimmedSegLengths = getSegLengthToMeasureDistance(allBarsSegmentsData, true, out strErr); // this modifies allBarsSegement so run order matters
            if (untrimmedSegLengths == null)
            {
                return;
            }

            for (int k = 0; k < allBarsSegmentsData.Count; k++)
            {
                // typically the longest up to the shortest is how we want to distribute since #bars will increase in time
                int totalNbOfBarsCurrentlyPlaced = 1;
                for (int i = 0; i < untrimmedSegLengths.Count; i++)
                {
                    int idxPlacedOnSeg = untrimmedSegLengths[i].Key;
                    // The pitch is clear spacing plus one diameter, minus one point: length 1000,
                    // spacing 150, diameter 12 give 1000 / 162 = 6, minus 1 = 5 interior points,
                    // i.e. 6 gaps of about 166.7.
                    double segLen = untrimmedSegLengths[i].Value;
                    // -1 because if we place exactly on a bar spacing, the code places that last bar exactly on an end.
                    int nbOfBarsPerSegment = (int)((segLen - double.Epsilon) / (rebarToCompute.MaxSpacing + RebarToComputeDiameter)) - 1;
                    // The running count starts at 1 and adds the interior points plus one corner
                    // per segment, failing at 1002.
                    totalNbOfBarsCurrentlyPlaced += nbOfBarsPerSegment + 1;
                    if (totalNbOfBarsCurrentlyPlaced >= 1002)
                    {
                        strErr = Resources.string_too_many_bars;
                        return;
                    }
                    IList<KeyValuePair<XYZ, XYZ>> pntsAndBarOffsetDir = distributeOnSegment(allBarsSegmentsData[k][idxPlacedOnSeg], nbOfBarsPerSegment, null, out strErr);
                    if (pntsAndBarOffsetDir == null)
                    {
                        return;
                    }

                    foreach (KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir in pntsAndBarOffsetDir)
                    {
                        allBarsSegmentsData[k][idxPlacedOnSeg].OtherPointsOnSegment.Add(ptAndBarOffsetDir.Key);
                        allBarsSegmentsData[k][idxPlacedOnSeg].OtherPointsOffsetDir.Add(ptAndBarOffsetDir.Value);
                    }
                }
            }
        }

        void placeInteriorPointsMaximumOrFixedSpacing(Rebar rebarToCompute, ref List<List<BarSegmentData>> allBarsSegmentsData, out string strErr)
        {
            strErr = "";
            List<KeyValuePair<int, double>> untrimmedSegLengths = getSegLengthToMeasureDistance(allBarsSegmentsData, true, out strErr); // this modifies allBarsSegement so run order matters
            if (untrimmedSegLengths == null)
            {
                return;
            }

            for (int k = 0; k < allBarsSegmentsData.Count; k++)
            {
                // typically the longest up to the shortest is how we want to distribute since #bars will increase in time
                int totalNbOfBarsCurrentlyPlaced = 1;
                for (int i = 0; i < untrimmedSegLengths.Count; i++)
                {
                    // Same segment lengths as the clear-spacing case.
                    int idxPlacedOnSeg = untrimmedSegLengths[i].Key;
                    double segLen = untrimmedSegLengths[i].Value;
                    // Interior points are length over spacing: 1000 and 150 give 6, i.e. 7 gaps of
                    // about 142.9, none above 150.
                    int nbOfBarsPerSegment = (int)((segLen - double.Epsilon) / rebarToCompute.MaxSpacing);
                    totalNbOfBarsCurrentlyPlaced += nbOfBarsPerSegment + 1;
                    if (totalNbOfBarsCurrentlyPlaced >= 1002)
                    {
                        strErr = Resources.string_too_many_bars;
                        return;
                    }
                    IList<KeyValuePair<XYZ, XYZ>> pntsAndBarOffsetDir = distributeOnSegment(allBarsSegmentsData[k][idxPlacedOnSeg], nbOfBarsPerSegment, null, out strErr);
                    if (pntsAndBarOffsetDir == null)
                    {
                        return;
                    }

                    foreach (KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir in pntsAndBarOffsetDir)
                    {
                        allBarsSegmentsData[k][idxPlacedOnSeg].OtherPointsOnSegment.Add(ptAndBarOffsetDir.Key);
                        allBarsSegmentsData[k][idxPlacedOnSeg].OtherPointsOffsetDir.Add(ptAndBarOffsetDir.Value);
                    }
                }
            }
        }
        
        /// <summary>
        /// For each segment index, picks the position whose trimmed curves are longest (or shortest
        /// when chooseMax is false) and returns that position's untrimmed length between its corner
        /// points, in segment order. Null means a projection failed or a corner lies past the curve
        /// ends; only the latter sets strErr.
        /// </summary>
        List<KeyValuePair<int, double>> getSegLengthToMeasureDistance(List<List<BarSegmentData>> allBarsSegmentsData, bool chooseMax, out string strErr)
        {
            strErr = "";
            List<KeyValuePair<int, double>> segIdxAndLenPair = new List<KeyValuePair<int, double>>();
            // Segment counts are taken from the first position; every position is indexed the same
            // way.
            for (int i = 0; i < allBarsSegmentsData[0].Count; i++)
            {
                double tmpLen = chooseMax ? 0 : double.MaxValue;
                int segIdxPlacedOnLongest = -1;
                for (int j = 0; j < allBarsSegmentsData.Count; j++)
                {
                    bool changeCriteria = false;
                    double trimmedLen = 0;
                    foreach (Curve curve in allBarsSegmentsData[j][i].TrimmedSegments)
                    {
                        trimmedLen += curve.ApproximateLength;
                    }
                    if (!chooseMax && MathComparisonUtils.IsLessThan(trimmedLen, tmpLen))
                    {
                        changeCriteria = true;
                    }
                    if (chooseMax && MathComparisonUtils.IsGreaterThan(trimmedLen, tmpLen))
                    {
                        changeCriteria = true;
                    }
                    if (changeCriteria)
                    {
                        tmpLen = trimmedLen;
                        segIdxPlacedOnLongest = j;
                    }
                }

                // Clones are bounded so the stored curves are not shortened by measuring.
                IList<Curve> boundedCurves = new List<Curve>();
                foreach (Curve curve in allBarsSegmentsData[segIdxPlacedOnLongest][i].UntrimmedSegments)
                {
                    boundedCurves.Add(curve.Clone());
                }
                Autodesk.Revit.DB.IntersectionResult beg01 = boundedCurves[0].Project(allBarsSegmentsData[segIdxPlacedOnLongest][i].PntOnStartCorner);
                if (beg01 == null)
                {
                    return null;
                }
                Autodesk.Revit.DB.IntersectionResult end01 = boundedCurves[boundedCurves.Count - 1].Project(allBarsSegmentsData[segIdxPlacedOnLongest][i].PntOnEndCorner);
                if (end01 == null)
                {
                    return null;
                }

                // A start corner beyond the first curve's end, or an end corner before the last
                // curve's start, means the offsets crossed, and the segment is rejected.
                if (boundedCurves[0].GetEndParameter(1) < beg01.Parameter - DoubleUtils.GetTolerance())
                {
                    strErr = Resources.string_cannot_offset_curves;
                    return null;
                }

                if (end01.Parameter < boundedCurves[boundedCurves.Count - 1].GetEndParameter(0) - DoubleUtils.GetTolerance())
                {
                    strErr = Resources.string_cannot_offset_curves;
                    return null;
                }
                try
                {
                    boundedCurves[0].MakeBound(beg01.Parameter, boundedCurves[0].GetEndParameter(1));
                    boundedCurves[boundedCurves.Count - 1].MakeBound(boundedCurves[boundedCurves.Count - 1].GetEndParameter(0), end01.Parameter);
                }
                catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                {
                    strErr = Resources.string_cannot_offset_curves;
                    return null;
                }
                double untrimmedLen = 0;
                foreach (Curve curve in boundedCurves)
                {
                    untrimmedLen += curve.ApproximateLength;
                }
                segIdxAndLenPair.Add(new KeyValuePair<int, double>(i, untrimmedLen));
            }
            return segIdxAndLenPair;
        }

        /// <summary>
        /// Evaluates normalized parameters on curve iSeg of the chain; arcs take the perpendicular
        /// turned toward the centre, lines take the stored interior direction, and the sign follows
        /// the segment's offset and side as elsewhere.
        /// </summary>
        IList<KeyValuePair<XYZ, XYZ>> distributeOnTangentSegment(BarSegmentData barSegData, IList<double> paramsOnSeg, int iSeg)
        {
            IList<KeyValuePair<XYZ, XYZ>> retValue = new List<KeyValuePair<XYZ, XYZ>>();
            Curve unTrimmedCurve = barSegData.UntrimmedSegments[iSeg];

            foreach (double param in paramsOnSeg)
            {
                XYZ pnt = unTrimmedCurve.Evaluate(param, true); 

                XYZ barOffsetDir = new XYZ();
                barOffsetDir = unTrimmedCurve.ComputeDerivatives(param, true).BasisX;
                Arc arc = unTrimmedCurve as Arc;
                if (arc != null)
                {
                    barOffsetDir = arc.Normal.CrossProduct(barOffsetDir).Normalize();
                    XYZ toCenter = (arc.Center - pnt).Normalize();
                    if (MathComparisonUtils.IsLessThanOrAlmostEqual(barOffsetDir.DotProduct(toCenter), 0))
                    {
                        barOffsetDir *= -1;
                    }
                }
                else
                {
                    barOffsetDir = barSegData.InteriorDirections[iSeg];
                }

                if (MathComparisonUtils.IsAlmostZero(barSegData.Offsets[iSeg]))
                {
                    if (!barSegData.UseDefaultInteriorDirection[iSeg])
                    {
                        barOffsetDir = -barOffsetDir;
                    }
                }
                else if (MathComparisonUtils.IsLessThan(barSegData.Offsets[iSeg], 0))
                {
                    barOffsetDir *= -1;
                }

                retValue.Add(new KeyValuePair<XYZ, XYZ>(pnt, barOffsetDir));
            }
            return retValue;
        }
        
        /// <summary>
        /// Places nbOfBars points between the segment's corner points: the untrimmed chain is
        /// cloned, bounded to those points and measured, and points go at equal fractions, or at
        /// fixedSpacing over the length when given (30 over 120 is every 0.25). A failed projection
        /// returns an empty list, a corner past the curve ends returns null.
        /// </summary>
        IList<KeyValuePair<XYZ, XYZ>> distributeOnSegment(BarSegmentData barSegData, int nbOfBars, double? fixedSpacing, out string strErr)
        {
            strErr = "";
            IList<KeyValuePair<XYZ, XYZ>> pntsAndBarOffsetDir = new List<KeyValuePair<XYZ, XYZ>>();

            Autodesk.Revit.DB.IntersectionResult beg01 = barSegData.UntrimmedSegments.First().Project(barSegData.PntOnStartCorner);
            if (beg01 == null)
            {
                return pntsAndBarOffsetDir;
            }
            Autodesk.Revit.DB.IntersectionResult end01 = barSegData.UntrimmedSegments.Last().Project(barSegData.PntOnEndCorner);
            if (end01 == null)
            {
                return pntsAndBarOffsetDir;
            }

            IList<Curve> boundedCurves = new List<Curve>();
            foreach (Curve curve in barSegData.UntrimmedSegments)
            {
                boundedCurves.Add(curve.Clone());
            }
            if (boundedCurves[0].GetEndParameter(1) < beg01.Parameter - DoubleUtils.GetTolerance())
            {
                strErr = Resources.string_cannot_offset_curves;
                return null;
            }

            boundedCurves[0].MakeBound(beg01.Parameter, boundedCurves[0].GetEndParameter(1));
            if (end01.Parameter < boundedCurves[boundedCurves.Count - 1].GetEndParameter(0) - DoubleUtils.GetTolerance())
            {
                strErr = Resources.string_cannot_offset_curves;
                return null;
            }
            boundedCurves[boundedCurves.Count - 1].MakeBound(boundedCurves[boundedCurves.Count - 1].GetEndParameter(0), end01.Parameter);

            double boundedCurvesLength = 0;
            foreach (Curve curve in boundedCurves)
            {
                boundedCurvesLength += curve.ApproximateLength;
            }

            // 1 / (n + 1) keeps both ends free for corner points: 3 bars give 0.25, 0.5 and 0.75.
            double divLength = 1.0/(nbOfBars+1);
            if (fixedSpacing != null)
            {
                divLength = fixedSpacing.GetValueOrDefault() / boundedCurvesLength;
            }
            for (int i = 1; i <= nbOfBars ; i++)
            {
                double param = divLength * i;
                if (MathComparisonUtils.IsGreaterThan(param, 1.0))
                {
                    param = 1.0; // sanity check, should not happen
                }
                
                XYZ pnt;
                XYZ barOffsetDir;
                if (!computePointAndOffsetDirAtParam(barSegData, boundedCurves, boundedCurvesLength, param, out pnt, out barOffsetDir))
                {
                    return null;
                }

                pntsAndBarOffsetDir.Add(new KeyValuePair<XYZ, XYZ>(pnt, barOffsetDir));
            }

            return pntsAndBarOffsetDir;
        }

        /// <summary>
        /// Finds the curve holding the normalized parameter from cumulative length fractions
        /// (lengths 60 and 40 put 0.7 on the second curve, range 0.6 to 1.0), evaluates the whole
        /// chain there and picks the offset direction from that curve's index in the parallel
        /// lists.
        /// </summary>
        bool computePointAndOffsetDirAtParam(BarSegmentData barSegData, IList<Curve> boundedCurves, double totalCurvesLength, double param, out XYZ pnt, out XYZ offsetDir)
        {
            offsetDir = new XYZ();
            pnt = new XYZ();
            double accumulatedParam = 0;
            for (int i = 0; i < boundedCurves.Count; i++)
            {
                double beg = accumulatedParam / totalCurvesLength;
                accumulatedParam = accumulatedParam + boundedCurves[i].ApproximateLength;
                double end = accumulatedParam / totalCurvesLength;
                if (MathComparisonUtils.IsGreaterThanOrAlmostEqual(param, beg) && MathComparisonUtils.IsLessThanOrAlmostEqual(param, end))
                {
                    XYZ tangDir = new XYZ();
                    // The chain is evaluated as a whole at the global fraction; the local index
                    // only selects the curve kind and its stored data.
                    pnt = FreeFormCurveUtils.Evaluate(boundedCurves, param, ref tangDir);
                    Arc arc = boundedCurves[i] as Arc;
                    if (arc != null)
                    {
                        offsetDir = arc.Normal.CrossProduct(tangDir).Normalize();
                        XYZ toCenter = (arc.Center - pnt).Normalize();
                        if (MathComparisonUtils.IsLessThanOrAlmostEqual(offsetDir.DotProduct(toCenter), 0))
                        {
                            offsetDir = offsetDir * -1;
                        }
                    }
                    else
                    {
                        offsetDir = barSegData.InteriorDirections[i];
                    }

                    if (MathComparisonUtils.IsAlmostZero(barSegData.Offsets[i]))
                    {
                        if (!barSegData.UseDefaultInteriorDirection[i])
                        {
                            offsetDir = -offsetDir;
                        }
                    }
                    else if (MathComparisonUtils.IsLessThan(barSegData.Offsets[i], 0))
                    {
                        offsetDir = offsetDir * -1;
                    }
                    return true;
                }
            }
            return false;
        }

        // for morphed distribution use
        static bool isClosedContour(List<BarSegmentData> oneBarInSet)
        {
            // Fewer than two entries never count as closed; otherwise the first curve of the first
            // entry and the last curve of the last entry decide.
            if (oneBarInSet.Count < 2)
            {
                return false;
            }

            Curve startCurve = oneBarInSet[0].UntrimmedSegments.First();
            Curve endCurve = oneBarInSet.Last().UntrimmedSegments.Last();

            return areStartAndLastCurvesOfAClosedContour(startCurve, endCurve);
        }

        /// <summary>
        /// The two curves have to cross, and the first curve's start has to lie within a fixed
        /// distance of the last curve's end.
        /// </summary>
        static bool areStartAndLastCurvesOfAClosedContour(Curve startCurve, Curve endCurve)
        {
            CurveIntersectResult iResult = startCurve.Intersect(endCurve, CurveIntersectResultOption.Simple);
            if (iResult == null || iResult.Result == SetComparisonResult.Disjoint)
            {
                return false;
            }

            XYZ startCurveStartPt = startCurve.GetEndPoint(0);
            XYZ endCurveEndPt = endCurve.GetEndPoint(1);
            double toleranceForEndPointIntersect = 0.16404199475065617;
            if ((startCurveStartPt - endCurveEndPt).GetLength() < toleranceForEndPointIntersect)
            {
                return true;
            }
            return false;
        }

        // for morphed distribution use
        static void adjustCurvesToCloseContour(ref List<BarSegmentData> oneBarInSet)
        {
            // The first curve is cut to start at their first overlap point and the last curve to
            // end there, so the contour meets without overlap.
            Curve startCurve = oneBarInSet[0].UntrimmedSegments.First();
            Curve endCurve = oneBarInSet.Last().UntrimmedSegments.Last();
            CurveIntersectResult iResult = startCurve.Intersect(endCurve, CurveIntersectResultOption.Detailed);
            if (iResult == null || iResult.Result == SetComparisonResult.Disjoint) 
            {
                return;
            }

            IList<CurveOverlapPoint> overlapPoints = iResult.GetOverlaps();
            if (overlapPoints == null || overlapPoints.Count == 0)
            {
                return;
            }

            oneBarInSet[0].UntrimmedSegments.First().MakeBound(overlapPoints[0].FirstParameter, oneBarInSet[0].UntrimmedSegments.First().ComputeRawParameter(1));
            oneBarInSet.Last().UntrimmedSegments.Last().MakeBound(oneBarInSet.Last().UntrimmedSegments.Last().ComputeRawParameter(0), overlapPoints[0].SecondParameter);
        }


        /// <summary>
        /// Offsets all untrimmed curves of one position as one loop. Each curve's distance is the
        /// user offset plus its sign times the clear distance, e.g. 5 and 14 give 19, and zero
        /// gives 14; the sign is set so the move follows the chosen interior side. Open non-planar
        /// loops are accepted only for one line, which is translated instead.
        /// </summary>
        static bool offsetUntrimmedCurves(double offsetForClearBar, ref List<BarSegmentData> allBarSegmentsData, ref XYZ barPlaneNormal)
        {
            try
            { 
                IList<Curve> listOfUntrimmedCurves = new List<Curve>();
                IList<bool> useDefaultInteriorDirection = new List<bool>();
                IList<double> userOffsets = new List<double>();
                IList<XYZ> interiorDirection = new List<XYZ>();
                foreach (BarSegmentData data in allBarSegmentsData)
                {
                    // The per-curve lists have to be as long as the curve list, since they are
                    // flattened side by side.
                    if (data.UntrimmedSegments.Count != data.UseDefaultInteriorDirection.Count ||
                        data.UntrimmedSegments.Count != data.Offsets.Count ||
                        data.UntrimmedSegments.Count != data.InteriorDirections.Count)
                    {
                        return false;
                    }
                    for (int i = 0; i < data.UntrimmedSegments.Count; i++)
                    {
                        listOfUntrimmedCurves.Add(data.UntrimmedSegments[i]);
                        useDefaultInteriorDirection.Add(data.UseDefaultInteriorDirection[i]);
                        interiorDirection.Add(data.InteriorDirections[i]);
                        userOffsets.Add(data.Offsets[i]);
                    }
                }

                CurveLoop bis = null;
                try
                {
                    // CurveLoop.Create rejects curves that do not join end to end, which fails the
                    // offset.
                    bis = CurveLoop.Create(listOfUntrimmedCurves);
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                    return false;
                }

                if (!bis.HasPlane())
                {
                    if (listOfUntrimmedCurves.Count != 1) // not a closed loop and not a line bar with a constraint to interior
                    {
                        return false;
                    }
                    Line line = listOfUntrimmedCurves[0] as Line;
                    if (line == null)
                    {
                        return false;
                    }

                    // A single line has no plane: it is translated along its interior side,
                    // reversed for zero offset with the non-default side; offset -5 and clear 14
                    // give a move of -19 along that side.
                    XYZ lineOffsetDir = allBarSegmentsData[0].InteriorDirections.First().Normalize();
                    if (MathComparisonUtils.IsAlmostZero(allBarSegmentsData[0].Offsets[0]) && !allBarSegmentsData[0].UseDefaultInteriorDirection.First())
                    {
                        lineOffsetDir *= -1;
                    }
                    double offsetDirMult = MathComparisonUtils.IsAlmostZero(allBarSegmentsData[0].Offsets[0]) ? 1 : Math.Sign(allBarSegmentsData[0].Offsets[0]);
                    Transform lineOffsetTransform = Transform.CreateTranslation(lineOffsetDir * (allBarSegmentsData[0].Offsets[0] + offsetDirMult * offsetForClearBar));
                    allBarSegmentsData[0].UntrimmedSegments[0] = MathUtils.TransformCurve(line, lineOffsetTransform);
                    return true;
                }

                // The loop's plane normal replaces the caller's normal.
                barPlaneNormal = bis.GetPlane().Normal.Normalize();

                IList<double> offsets = new List<double>();
                for (int i = 0; i < userOffsets.Count; i++)
                {
                    Transform transformForNormal = listOfUntrimmedCurves[i].ComputeDerivatives(0.5, true);
                    XYZ tangentDir = transformForNormal.BasisX.Normalize();
                    // Offsetting follows tangent crossed with normal; when that points away from
                    // the chosen side, the distance changes sign. Offset -5 gives -19, is reversed
                    // with the side to 19, and then gets the sign from this test.
                    XYZ offsetDir = tangentDir.CrossProduct(barPlaneNormal);
                    int offsetDirMult = MathComparisonUtils.IsAlmostZero(userOffsets[i]) ? 1 : Math.Sign(userOffsets[i]);
                    double offsetTot = userOffsets[i] + offsetDirMult * offsetForClearBar;
                    XYZ refDir = interiorDirection[i];
                    if (!useDefaultInteriorDirection[i] && MathComparisonUtils.IsAlmostZero(userOffsets[i]))
                    {
                        refDir = refDir * -1;
                    }
                    else if (MathComparisonUtils.IsLessThan(userOffsets[i], 0))
                    {
                        refDir *= -1;
                        offsetTot *= -1;
                    }
                    double dot = offsetDir.DotProduct(refDir);
                    if (MathComparisonUtils.IsLessThan(dot, 0))
                    {
                        offsetTot *= -1;
                    }
                    offsets.Add(offsetTot);
                }

                // One signed distance per curve, in the same order as the loop's curves.
                CurveLoop newBis = CurveLoop.CreateViaOffset(bis, offsets, barPlaneNormal);
                if (newBis == null)
                {
                    return false;
                }

                // loop through curves to set new curve segments
                var compliantLoop = newBis.GetCurveLoopIterator();
                IList<Curve> offsetCurves = new List<Curve>();
                compliantLoop.Reset();
                while (compliantLoop.MoveNext())
                {
                    offsetCurves.Add(compliantLoop.Current);
                }
                // The offset curves are handed back to the entries in order, each taking as many
                // as it had before.
                int offsetCurveIdx = 0;
                for (int i = 0; i < allBarSegmentsData.Count; i++)
                {
                    int nbOfCurvesInBarSegmentData = allBarSegmentsData[i].UntrimmedSegments.Count;
                    if (offsetCurveIdx + nbOfCurvesInBarSegmentData > offsetCurves.Count)
                    {
                        return false;
                    }
                    allBarSegmentsData[i].UntrimmedSegments.Clear();
                    for (int j = 0; j < nbOfCurvesInBarSegmentData; j++)
                    {
                        allBarSegmentsData[i].UntrimmedSegments.Add(offsetCurves[offsetCurveIdx + j]);
                    }
                    offsetCurveIdx = offsetCurveIdx + nbOfCurvesInBarSegmentData;
                }   
                return true;
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Spiral target: circles at the spiral's start and end planes are offset, an equal number
        /// of points is laid on each, and output bar i is the straight line from start point i to
        /// end point i, with termination normals from the circles. Only the first edge's offset and
        /// side are used.
        /// </summary>
        bool computeBarsForSpiral(IList<ConstraintToRebarEdgeProperties> targetBarSegments, RebarCurvesData curvesData, Rebar rebarToCompute, Rebar rebarTarget, double offsetForClearBar)
        {
            if (targetBarSegments == null || targetBarSegments.Count == 0)
            {
                return returnError(curvesData.GetRebarUpdateCurvesData(), "");
            }
            bool usePositiveDirectionForZeroOffset = targetBarSegments[0].UsePositiveDirectionForZeroOffset;
            double distanceToTargetRebar = targetBarSegments[0].DistanceToTargetRebar;

            RebarShape shape_driven = rebarTarget.Document.GetElement(rebarTarget.GetAllRebarShapeIds()[0]) as RebarShape;

            if (shape_driven == null)
            {
                return returnError(curvesData.GetRebarUpdateCurvesData(), ""); // this should not happen
            }

            // coreDiameter comes from the shape's diameter formula parameter, halved, or else from
            // its radius constraint parameter as read.
            double coreDiameter = 0;

            // diameter could be a formula. Get the associated dimension for diameter parameter to get value
            ElementId dimensionIdFormula = ReinfUtilitiesWrapper.GetParamDefinedBySpiralDiameterFormula(shape_driven);
            if (dimensionIdFormula != ElementId.InvalidElementId)
            {
                SharedParameterElement dimSharedParam = rebarTarget.Document.GetElement(dimensionIdFormula) as SharedParameterElement;
                Parameter dimParamFormula = rebarTarget.get_Parameter(dimSharedParam.GuidValue);
                coreDiameter = dimParamFormula.AsDouble() / 2;
            }
            else // normal core diameter with no concrete cover diameter. Use constraint instead
            {
                ElementId paramId = ElementId.InvalidElementId;
                RebarShapeDefinitionByArc rebarShapeByArc = shape_driven.GetRebarShapeDefinition() as RebarShapeDefinitionByArc;
                IList<RebarShapeConstraint> constraints = rebarShapeByArc.GetConstraints();

                foreach (RebarShapeConstraint constraint in constraints)
                {
                    RebarShapeConstraintRadius constraintRadius = constraint as RebarShapeConstraintRadius;
                    if (constraintRadius != null)
                    {
                        paramId = constraint.GetParamId();
                        break;
                    }
                }
                SharedParameterElement sharedParamToBeDriven = rebarTarget.Document.GetElement(paramId) as SharedParameterElement;
                Autodesk.Revit.DB.Parameter param = rebarTarget.get_Parameter(sharedParamToBeDriven.GuidValue);
                coreDiameter = param.AsDouble();
            }

            IList<Curve> barCenterlines = rebarTarget.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
            XYZ coreNormal = rebarTarget.GetShapeDrivenAccessor().Normal;
            XYZ p0 = barCenterlines[0].GetEndPoint(0);
            XYZ tangAtP0 = CurveUtils.getCurveTangent(barCenterlines[0], 0);
            XYZ midBarPt = barCenterlines[0].Evaluate(0.5, true);
            // The direction from the start point to the core is perpendicular to the start tangent
            // and the core normal, flipped to face the bar's middle point.
            XYZ p0Dir = tangAtP0.CrossProduct(coreNormal).Normalize();
            double dotCG = (midBarPt - p0).DotProduct(p0Dir);
            if (MathComparisonUtils.IsLessThan(dotCG, 0))
            {
                p0Dir = p0Dir * -1;
            }
            // The core centre is coreDiameter minus half the target diameter from the start point;
            // the same radius gives the start circle and, projected to the end point's plane, the
            // end circle.
            XYZ coreCenter = p0 + p0Dir * (coreDiameter - (RebarTargetDiameter / 2));
            Plane arcPlane = Plane.CreateByNormalAndOrigin(coreNormal, coreCenter);
            Arc arc_driven_start = Arc.Create(arcPlane, coreDiameter - (RebarTargetDiameter / 2), 0, Math.PI * 2);
            Plane planeEndpt = Plane.CreateByNormalAndOrigin(coreNormal, barCenterlines.Last().GetEndPoint(1));
            XYZ coreCenterPtOnEnd = ReinforcementUtilities.MathUtils.ProjectPoint(planeEndpt, coreCenter);
            Arc arc_driven_end = Arc.Create(Plane.CreateByNormalAndOrigin(coreNormal, coreCenterPtOnEnd), coreDiameter - (RebarTargetDiameter / 2), 0, Math.PI * 2);

            // do the offsets and get points and normal offsets on circles
            bool offsetIsInterior = false;
            // Both circles are offset with the same rule, which also fixes whether the points'
            // directions face in or out.
            if (!offsetCircle(ref arc_driven_start, ref offsetIsInterior, offsetForClearBar, distanceToTargetRebar, usePositiveDirectionForZeroOffset))
            {
                return returnError(curvesData.GetRebarUpdateCurvesData(), Resources.string_cannot_offset_curves);
            }
            if (!offsetCircle(ref arc_driven_end, ref offsetIsInterior, offsetForClearBar, distanceToTargetRebar, usePositiveDirectionForZeroOffset))
            {
                return returnError(curvesData.GetRebarUpdateCurvesData(), Resources.string_cannot_offset_curves);
            }

            string strErr = "";
            IList<KeyValuePair<XYZ, XYZ>> pntsAndTerminationsStart = getPointsAndDirectionsOnCircle(arc_driven_start, offsetIsInterior, rebarToCompute, out strErr);
            if (pntsAndTerminationsStart == null)
            {
                return returnError(curvesData.GetRebarUpdateCurvesData(), strErr);
            }

            IList<KeyValuePair<XYZ, XYZ>> pntsAndTerminationsEnd = getPointsAndDirectionsOnCircle(arc_driven_end, offsetIsInterior, rebarToCompute, out strErr);
            if (pntsAndTerminationsEnd == null)
            {
                return returnError(curvesData.GetRebarUpdateCurvesData(), strErr);
            }

            // Start and end points are paired by index, so both circles have to yield the same
            // count.
            if (pntsAndTerminationsStart.Count != pntsAndTerminationsEnd.Count)
            {
                return returnError(curvesData.GetRebarUpdateCurvesData(), "");
            }

            for (int i = 0; i < pntsAndTerminationsStart.Count; i++)
            {
                CurveLoop barCenterline = CurveLoop.Create([Line.CreateBound(pntsAndTerminationsStart[i].Key, pntsAndTerminationsEnd[i].Key)]);
                curvesData.AddBarGeometry(barCenterline);
                curvesData.GetRebarUpdateCurvesData().SetTerminationPlaneNormalForBarIdx(0, i, pntsAndTerminationsStart[i].Value);
                curvesData.GetRebarUpdateCurvesData().SetTerminationPlaneNormalForBarIdx(1, i, pntsAndTerminationsEnd[i].Value);
            }
            return true;
        }

        /// <summary>
        /// Maps a normalized parameter over the full circle: up to 0.5 it lies on the half from +X
        /// through +Y to -X, beyond on the half from -X through -Y to +X. 0.25 gives the +Y point
        /// and 0.75 the -Y point. The direction points to the centre when interior, away otherwise.
        /// </summary>
        KeyValuePair<XYZ, XYZ> getPointAndDirectionAtParam(Arc circle, double normalizedParam, bool isOffsetInterior)
        {
            Arc firstHalf = null;
            double paramEvalArc = 0;
            XYZ rightPt = circle.Center + circle.Radius * circle.XDirection;
            XYZ leftPt = circle.Center - circle.Radius * circle.XDirection;

            // find which arc to get point on
            if (MathComparisonUtils.IsLessThanOrAlmostEqual(normalizedParam, 1.0/2))
            {
                XYZ topPt = circle.Center + circle.Radius * circle.YDirection;
                firstHalf = Arc.Create(rightPt, leftPt, topPt);
                paramEvalArc = normalizedParam * 2;
            }
            else
            {
                XYZ bottomPt = circle.Center - circle.Radius * circle.YDirection;
                firstHalf = Arc.Create(leftPt, rightPt, bottomPt);
                paramEvalArc = (normalizedParam - 1.0 / 2) * 2;
            }
            
            XYZ pnt = firstHalf.Evaluate(paramEvalArc, true);
            XYZ offsetDir = (circle.Center - pnt).Normalize();
            if (!isOffsetInterior)
            {
                offsetDir = offsetDir * -1;
            }
            KeyValuePair<XYZ, XYZ> ptAndBarOffsetDir = new KeyValuePair<XYZ, XYZ>(pnt, offsetDir);
            return ptAndBarOffsetDir;
        }

        IList<KeyValuePair<XYZ, XYZ>> getPointsAndDirectionsOnCircle(Arc circle, bool isOffsetInterior, Rebar rebarToCompute, out string strErr)
        {
            // Points per layout: custom spacing from the formula, number-with-spacing at
            // MaxSpacing steps, Single at parameter 0, and the remaining layouts evenly spread
            // around the whole circle.
            double dist = 1;
            strErr = "";
            double nb = rebarToCompute.NumberOfBarPositions;
            // Custom spacing builds cumulative fractions from 0; the last one is dropped unless
            // the bar count is fixed, as it ends back where the circle started.
            if (rebarToCompute.LayoutRule == RebarLayoutRule.CustomSpacing)
            {
                IList<double> normParam = new List<double>();
                normParam.Add(0);
                IList<double> spacings = Rebar.ComputeSpacingsBetweenBars(rebarToCompute.Document, rebarToCompute.GetLayoutFormula(false), circle.ApproximateLength);
                if (spacings.Count >= 1001)
                {
                    strErr = Resources.string_too_many_bars;
                    return null;
                }
                double totalLength = circle.ApproximateLength;
                for (int i = 0; i < spacings.Count; i++)
                {
                    normParam.Add(normParam.Last() + spacings[i] / totalLength);
                }

                IList<KeyValuePair<XYZ,XYZ>> pntsAndBarOffsetDir = new List<KeyValuePair<XYZ, XYZ>>();
                for (int i = 0; i < normParam.Count; i++)
                {
                    if (i == normParam.Count - 1 && !rebarToCompute.IsCustomSpacingWithPredefinedNumberOfBars())
                    {
                        break;
                    }
                    pntsAndBarOffsetDir.Add(getPointAndDirectionAtParam(circle, normParam[i], isOffsetInterior));
                }
                return pntsAndBarOffsetDir;
            }
            else if (rebarToCompute.LayoutRule == RebarLayoutRule.NumberWithSpacing)
            {
                // N bars at MaxSpacing need (N - 1) * spacing of circumference: 5 bars at 100 on
                // 1000 give fractions 0, 0.1, ..., 0.4.
                if (MathComparisonUtils.IsLessThan(circle.ApproximateLength, (rebarToCompute.NumberOfBarPositions - 1) * rebarToCompute.MaxSpacing))
                {
                    strErr = Resources.string_incorrect_number_with_spacing;
                    return null;
                }
                dist = rebarToCompute.MaxSpacing / circle.ApproximateLength;
            }
            else if (rebarToCompute.LayoutRule == RebarLayoutRule.Single)
            {
                return [getPointAndDirectionAtParam(circle, 0, isOffsetInterior)];
            }
            else
            {
                // FixedNumber takes N; minimum clear spacing uses circumference over spacing plus
                // diameter, at least 1; maximum spacing uses circumference over spacing plus 2,
                // e.g. 1000 and 150 give 8 points 125 apart.
                if (rebarToCompute.LayoutRule == RebarLayoutRule.FixedNumber)
                {
                    nb = rebarToCompute.NumberOfBarPositions;
                }
                else if (rebarToCompute.LayoutRule == RebarLayoutRule.MinimumClearSpacing)
                {
                    // Minimum clear spacing measures the pitch as clear gap plus one bar diameter,
                    // keeping at least one bar.
                    nb = Math.Max(1, (int)((circle.ApproximateLength - double.Epsilon) / (rebarToCompute.MaxSpacing + RebarToComputeDiameter)));
                }
                else if (rebarToCompute.LayoutRule == RebarLayoutRule.MaximumSpacing)
                {
                    nb = (int)((circle.ApproximateLength - double.Epsilon) / (rebarToCompute.MaxSpacing)) + 2;
                }

                if (nb >= 1002)
                {
                    strErr = Resources.string_too_many_bars;
                    return null;
                }
                // Steps of 1 / nb over the full circle never reach 1.0, so no point repeats the
                // first one.
                dist = 1.0 / Convert.ToDouble(nb);
            }

            IList<KeyValuePair<XYZ, XYZ>> pntsAndTermNormals = new List<KeyValuePair<XYZ, XYZ>>();
            for (int i = 0; i < nb; i++)
            {
                pntsAndTermNormals.Add(getPointAndDirectionAtParam(circle, i * dist, isOffsetInterior));
            }
            return pntsAndTermNormals;
        }

        bool offsetCircle(ref Arc circle, ref bool isOffsetInterior, double offsetForClearBar, double userOffset,
            bool distributeOnInterior)
        {
            try
            { 
                // Zero offset moves by the clear distance to the chosen side; a positive user
                // offset adds it toward the interior (5 and 14 give 19) and a negative one moves
                // outward (-5 gives -19).
                double offset = userOffset;
                if (MathComparisonUtils.IsAlmostZero(userOffset)) // user offset = zero
                {
                    if (distributeOnInterior)
                    {
                        offset = offsetForClearBar;
                        isOffsetInterior = true;
                    }
                    else
                    {
                        offset = -offsetForClearBar;
                        isOffsetInterior = false;
                    }
                }
                else if (MathComparisonUtils.IsGreaterThan(userOffset, 0)) // user offset = interior
                {
                    offset = userOffset + offsetForClearBar;
                    isOffsetInterior = true;
                }
                else // user offset = exterior
                {
                    offset = userOffset - offsetForClearBar;
                    isOffsetInterior = false;
                }

                if (MathComparisonUtils.IsAlmostZero(offset))
                {
                    return true;
                }

                // An interior move has to shrink the circle and an exterior one grow it; the
                // direction CreateOffset takes is checked by comparing lengths, and the offset is
                // retried with the opposite sign.
                Arc circleOffset = circle.CreateOffset(offset, circle.Normal) as Arc;
                bool tryToInvertOffsetDir = false;
                if (circleOffset != null)
                {
                    if (MathComparisonUtils.IsGreaterThan(offset, 0))
                    {
                        if (MathUtils.isStrictlyGreatherThan(circleOffset.ApproximateLength, circle.ApproximateLength))
                        {
                            tryToInvertOffsetDir = true;
                        }
                    }
                    else
                    {
                        if (MathUtils.isStrictlyLessThan(circleOffset.ApproximateLength, circle.ApproximateLength))
                        {
                            tryToInvertOffsetDir = true;
                        }
                    }
                }
                else
                {
                    tryToInvertOffsetDir = true;
                }

                if (tryToInvertOffsetDir)
                {
                    circleOffset = circle.CreateOffset(-offset, circle.Normal) as Arc;
                }

                if (circleOffset == null)
                {
                    return false;
                }

                // After any retry the length test is repeated; a circle that still moved the wrong
                // way fails, and the circle is replaced only on success.
                if (MathComparisonUtils.IsGreaterThan(offset, 0))
                {
                    if (MathUtils.isStrictlyGreatherThan(circleOffset.ApproximateLength, circle.ApproximateLength))
                    {
                        return false;
                    }
                }
                else
                {
                    if (MathUtils.isStrictlyLessThan(circleOffset.ApproximateLength, circle.ApproximateLength))
                    {
                        return false;
                    }
                }
                circle = circleOffset;
                return true;
            }
             catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Lapped-circle target: the first curve of each position has to be an arc, which is
        /// rebuilt as a full circle, offset and given points; output bar i is a Hermite spline
        /// through point i of every circle, with termination normals from the first and last
        /// circles. A position without an arc returns false with no message set.
        /// </summary>
        bool computeBarsForLappedCircle(IList<ConstraintToRebarEdgeProperties> targetBarSegments, RebarCurvesData curvesData, Rebar rebarToCompute, Rebar rebarTarget, double offsetForClearBar)
        {
            if (targetBarSegments == null || targetBarSegments.Count == 0)
            {
                return returnError(curvesData.GetRebarUpdateCurvesData(), "");
            }
            bool usePositiveDirectionForZeroOffset = targetBarSegments[0].UsePositiveDirectionForZeroOffset;
            double distanceToTargetRebar = targetBarSegments[0].DistanceToTargetRebar;

            IList<IList<KeyValuePair<XYZ, XYZ>>> pntsAndTermNormalsFromEndCircles = new List<IList<KeyValuePair<XYZ, XYZ>>>();
            XYZ normalVec = null;
            for (int i = 0; i < rebarTarget.NumberOfBarPositions; i++)
            {
                IList<Curve> barCenterlines = GetCenterlinesInCorrectOrder(rebarTarget, true, true, i);
                if (rebarTarget.IsRebarShapeDriven())
                {
                    Transform barTransformOnAllBars = rebarTarget.GetShapeDrivenAccessor().GetBarPositionTransform(i);
                    barCenterlines[0] = MathUtils.TransformCurve(barCenterlines[0], barTransformOnAllBars);
                }
                Arc circle = barCenterlines[0] as Arc;
                if (circle == null)
                {
                    return false;
                }
                normalVec = circle.Normal;

                // The full circle keeps the arc's centre, radius and axes so parameter 0 starts at
                // the same X direction on each position.
                Arc nextArc = Arc.Create(circle.Center, circle.Radius, 0, Math.PI * 2, circle.XDirection, circle.YDirection);
                // do the offsets and get points and normal offsets on circles
                bool offsetIsInterior = false;
                if (!offsetCircle(ref nextArc, ref offsetIsInterior, offsetForClearBar, distanceToTargetRebar, usePositiveDirectionForZeroOffset))
                {
                    return returnError(curvesData.GetRebarUpdateCurvesData(), Resources.string_cannot_offset_curves);
                }
                string strErr = "";
                IList<KeyValuePair<XYZ, XYZ>> pntsAndTermNormal = getPointsAndDirectionsOnCircle(nextArc, offsetIsInterior, rebarToCompute, out strErr);
                if (pntsAndTermNormal == null)
                {
                    return returnError(curvesData.GetRebarUpdateCurvesData(), strErr);
                }

                pntsAndTermNormalsFromEndCircles.Add(pntsAndTermNormal);
            }

            for (int i = 0; i < pntsAndTermNormalsFromEndCircles[0].Count; i++)
            {
                List<XYZ> splinePts = new List<XYZ>();
                for (int j = 0; j < pntsAndTermNormalsFromEndCircles.Count; j++)
                {
                    splinePts.Add(pntsAndTermNormalsFromEndCircles[j][i].Key);
                }
                // With fixed number of bar positions and Hermite curve with 2 points fail. 
                if (splinePts.Count == 1)
                {
                    // A single position gives one point, so it is stretched to two along the
                    // circle normal, one target diameter apart.
                    splinePts.Add(splinePts[0] + normalVec.Normalize() * RebarTargetDiameter/2);
                    splinePts[0] = splinePts[0] - normalVec.Normalize() * RebarTargetDiameter/2;
                }
                // tangents are left to null
                HermiteSpline spline = HermiteSpline.Create(splinePts, false);
                curvesData.AddBarGeometry([spline]);
                curvesData.GetRebarUpdateCurvesData().SetTerminationPlaneNormalForBarIdx(0, i, pntsAndTermNormalsFromEndCircles[0][i].Value);
                curvesData.GetRebarUpdateCurvesData().SetTerminationPlaneNormalForBarIdx(1, i, pntsAndTermNormalsFromEndCircles[pntsAndTermNormalsFromEndCircles.Count - 1][i].Value);
            }
            return true;
        }

        /// <summary>
        /// Reads the set-end offset from the custom start-of-set or end-of-set handle's preferred
        /// constraint when it targets a custom target. If that handle has none, a zero-distance
        /// custom-target constraint is created and returned for the caller to apply; no matching
        /// handle gives 0 and null.
        /// </summary>
        double getSetEndOffset(Rebar rebar, int end, out RebarConstraint newConstraint) // end == 0 start, end == 1 end
        {
            newConstraint = null;
            RebarConstraintsManager cMgr = rebar.GetRebarConstraintsManager();
            IList<RebarConstrainedHandle> handles = cMgr.GetAllHandles();
            foreach (RebarConstrainedHandle handle in handles)
            {
                if (((end == 0 && handle.IsCustomHandle() && handle.GetCustomHandleTag() == (int)CustomHandleTag.StartOfSetHandle) ||
                     (end == 1 && handle.IsCustomHandle() && handle.GetCustomHandleTag() == (int)CustomHandleTag.EndOfSetHandle)))
                {
                    RebarConstraint constraint = cMgr.GetPreferredConstraintOnHandle(handle);
                    if (constraint != null && constraint.IsToCustomTarget())
                    {
                        return constraint.GetDistanceToCustomTarget();
                    }
                    newConstraint = RebarConstraint.CreateConstraintToCustomTarget(handle, 0);
                    return 0;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// Centerlines of one position in chain order from first start to last end. Free-form bars
        /// matched to their shape in reverse are reversed as a list and curve by curve: [A, B, C]
        /// becomes [C', B', A'].
        /// </summary>
        public static IList<Curve> GetCenterlinesInCorrectOrder(Rebar rebar, bool suppressHooksAndCranks, bool suppressBendRadius, int barPositionIndex)
        {
            IList<Curve> curves = rebar.GetCenterlineCurves(false, suppressHooksAndCranks, suppressBendRadius, MultiplanarOption.IncludeAllMultiplanarCurves, barPositionIndex);

            if (curves == null)
            {
                return null;
            }

            if (rebar.IsRebarFreeForm() && rebar.GetFreeFormAccessor().IsBarMatchedWithShapeInReverseOrder(barPositionIndex))
            {
                curves = curves.Reverse().ToList();
                for (int i = 0; i < curves.Count; i++)
                {
                    curves[i] = curves[i].CreateReversed();
                }
            }

            return curves;
        }
        /// <summary>
        /// Tags used as the first bar's start and end handles; GetCustomHandles registers them and
        /// GetHandlesPosition places them.
        /// </summary>
        public readonly int StartHandle = (int)CustomHandleTag.FirstBarStart;
        public readonly int EndHandle = (int)CustomHandleTag.EndOfFirstBar;

    
    }
}
