/*
 * Trims or extends free-form rebar bars so that each end lands on its start or end constraint
 * faces, shifted by a per-bar offset and by the faces' cover distance. ExecuteTrimExtend first
 * runs Execute over all bars. For bars left partly resolved it asks the RebarConstraintFinder for
 * more target faces and retries, then adds filleted curve loops to the finder's Data. Execute
 * picks the best pair of start/end intersections along each bar, tries Trim at each open end,
 * falls back to Extend along the end tangent, and does this in two passes. Trim and Extend edit
 * the bar's curve list in place, and ComputeTotalOffset converts the constraint offset into a
 * distance along the bar; iEnd 0 means the first curve's start and 1 the last curve's end.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Linq;

namespace FreeFormRebar;

public static class TrimExtendUtils
{
    /// <summary>
    /// Returns false when the first Execute pass leaves every bar with neither end resolved, or
    /// when Data rejects a bar's loop. Returns true after every bar has been added, or after the
    /// geometry is rebuilt from Data because ignored faces exist and a bar stayed unresolved.
    /// </summary>
    public static bool ExecuteTrimExtend(this RebarCurveContainer RebarGeometry, RebarConstraintFinder Finder)
    {
        if (Execute(RebarGeometry.BarCurves, Finder.StartFaces, Finder.EndFaces))
        {
            // These start with no faces and only the finder's offsets. The Faces.Count checks
            // below show that they can gain faces through FindConstraintTargets, and later bars
            // then try those faces before the finder searches again.
            ComposedFace StartIgnoredFace = new ComposedFace() { Offset = Finder.StartFaces.Offset };
            ComposedFace EndIgnoredFace = new ComposedFace() { Offset = Finder.EndFaces.Offset };
            // Index of the current bar, handed to FindConstraintTargets together with the bar
            // count.
            int iBar = -1;
            foreach (TrimExtendBarInfo barInfo in RebarGeometry.BarCurves)
            {
                iBar++;
                // Without a constraint search, bars go straight to the ignored-faces check and the
                // add step.
                if (Finder.SearchForConstraints)
                {
                    switch (barInfo.Status)
                    {
                        // Only the end is open. First retry it against faces collected for earlier
                        // bars; if it is still open, ask the finder for end targets (false) and
                        // rerun the full Execute with the finder's own faces.
                        case TrimExtendBarStatus.StartResolved:
                            if (EndIgnoredFace.Faces.Count > 0) Execute(barInfo, Finder.StartFaces, EndIgnoredFace);
                            if (barInfo.Status == TrimExtendBarStatus.StartResolved && Finder.FindConstraintTargets(false, barInfo, EndIgnoredFace, iBar, RebarGeometry.BarCurves.Count))
                                Execute(barInfo, Finder.StartFaces, Finder.EndFaces);
                            goto continue_Label;
                        // Mirror of the start case: only the start is open, so collected start
                        // faces are retried and then the finder searches for start targets (true).
                        case TrimExtendBarStatus.EndResolved:
                            if (StartIgnoredFace.Faces.Count > 0) Execute(barInfo, StartIgnoredFace, Finder.EndFaces);
                            if (barInfo.Status == TrimExtendBarStatus.EndResolved && Finder.FindConstraintTargets(true, barInfo, StartIgnoredFace, iBar, RebarGeometry.BarCurves.Count))
                                Execute(barInfo, Finder.StartFaces, Finder.EndFaces);
                            goto continue_Label;
                        // Neither end is resolved, so both searches below may run, each skipped
                        // when an earlier retry already changed the status.
                        case TrimExtendBarStatus.NoneResolved:
                            break;
                        // BothResolved needs no search.
                        default:
                            goto continue_Label;
                    }
                    if (StartIgnoredFace.Faces.Count > 0) Execute(barInfo, StartIgnoredFace, Finder.EndFaces);
                    // The end search runs unless the status is now StartResolved.
                    bool EndCase = barInfo.Status != TrimExtendBarStatus.StartResolved &&
                                Finder.FindConstraintTargets(true, barInfo, StartIgnoredFace, iBar, RebarGeometry.BarCurves.Count);

                    if (EndIgnoredFace.Faces.Count > 0) Execute(barInfo, Finder.StartFaces, EndIgnoredFace);
                    // The start search is skipped once the status is EndResolved or BothResolved.
                    bool StartCase = (barInfo.Status != TrimExtendBarStatus.EndResolved && barInfo.Status != TrimExtendBarStatus.BothResolved) &&
                                Finder.FindConstraintTargets(false, barInfo, EndIgnoredFace, iBar, RebarGeometry.BarCurves.Count);
                    // A single full Execute covers whichever searches found targets.
                    if (EndCase || StartCase)
                        Execute(barInfo, Finder.StartFaces, Finder.EndFaces);
                }
// When the finder holds any ignored faces, the first bar that is not BothResolved stops the loop:
// Data's added geometry is cleared, the container is refilled from Data, and the call still
// returns true.
continue_Label:
                if (Finder.IgnoredEndFaces.Count > 0 || Finder.IgnoredStartFaces.Count > 0 || Finder.IgnoredHostFaces.Count > 0)
                    if (barInfo.Status != TrimExtendBarStatus.BothResolved)
                    {
                        Finder.Data.ClearAllAddedBarGeometry();
                        RebarGeometry.FillCurveContainerWithCurves(Finder.Data);
                        return true;
                    }
                // Bends between segments are processed with the container's bending radius before
                // the loop is built.
                var barCurves = CurveUtils.ProcessBarForValidFillets(barInfo.Bar, RebarGeometry.BendingRadius);
                var TempCurveLoop = CurveLoop.Create(barCurves);
                // Any validation result other than Success ends the whole run with false, and bars
                // already added stay in Data.
                var valresult = Finder.Data.AddBarGeometry(TempCurveLoop);
                if (valresult != RebarFreeFormValidationResult.Success)
                {
                    return false;
                }
                // The bar keeps the curves actually handed to Data, so later reads see the
                // filleted geometry.
                barInfo.Bar = TempCurveLoop.ToList();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds an unbound line at end nEnd (0 or 1, used as a normalized parameter) along the unit
    /// first derivative. The direction is reversed at the start so that for both ends it points out
    /// of the curve, and positive parameters on the line lie beyond the end.
    /// </summary>
    public static Line CreateTangentAtEnd(this Curve curve, int nEnd)
    {
        var derivatives = curve.ComputeDerivatives(nEnd, true);
        
        return Line.CreateUnbound(curve.GetEndPoint(nEnd), derivatives.BasisX.Normalize() * (nEnd == 0 ? -1 : 1));

    }
    /// <summary>
    /// Converts the constraint offset into a signed distance along the bar when the face has a
    /// cover distance. The face plane is shifted inward by CoverDistance against its normal,
    /// through the intersection point. With a tangent (the Extend case), the bar end is joined
    /// straight to the intersection. Otherwise the bar is walked from end iEnd, curve by curve, to
    /// where it meets the shifted plane, summing length in additionalOffset. Most paths return
    /// ConstraintOffset minus that distance; some add it.
    /// </summary>
    private static double ComputeTotalOffset(this BarIntersection intersection, IList<Curve> CurrentBar, Line tangentTrf, double ConstraintOffset, int iEnd)
    {


        // Without cover there is nothing to convert, so the offset is used unchanged.
        if (intersection.CurveIntersection.Face.CoverDistance.IsAlmostZero())
        {
            return ConstraintOffset;
        }
        else
        {
            var normal = intersection.CurveIntersection.Face.ComputeNormal(intersection.CurveIntersection.UVPoint);

            var normalizedNormal = normal.Normalize();

            var WCSPoint = intersection.GetWCSPoint();

            // Moves the point by CoverDistance opposite the normal; for example, cover 0.1 and
            // normal (0,0,1) move (0,0,5) to (0,0,4.9).
            var offsetTrf = Transform.CreateTranslation(normalizedNormal * -1 * intersection.CurveIntersection.Face.CoverDistance);

            var trfWCSPoint = offsetTrf.OfPoint(WCSPoint);

            var trfPlane = Plane.CreateByNormalAndOrigin(normal, trfWCSPoint);

            double additionalOffset = 0;

            // Only Extend passes a tangent. Trim passes default (null) and goes straight to the
            // walk.
            if (tangentTrf != null)
            {
                var curveEnd = GetCurve(CurrentBar, iEnd).GetEndPoint(iEnd);

                var endDistance = curveEnd.DistanceTo(WCSPoint);

                // An end within the short-curve tolerance of the intersection counts as already
                // there: its gap is added and the walk below runs.
                if (DoubleUtils.IsLessThan(endDistance, DoubleUtils.ShortCurveLenghtTollerance) ||
                    DoubleUtils.AreEqual(endDistance, DoubleUtils.ShortCurveLenghtTollerance))
                {
                    additionalOffset += endDistance;
                }
                else
                {
                    try
                    {
                        // Any exception in this block is swallowed by the empty catch, and the
                        // walk below then runs with additionalOffset as it was.
                        var vec = Line.CreateBound(curveEnd, WCSPoint);
                        var intersectionPoint = trfPlane.IntersectWithLine(vec);

                        if (intersectionPoint != null)
                        {
                            // The segment from the end to the intersection crosses the inner
                            // plane, so the offset shrinks by the part between the plane and the
                            // face; for example, offset 0.2 with 0.05 between them gives 0.15.
                            var sanityLength = WCSPoint.DistanceTo(intersectionPoint);
                            var par = ConstraintOffset - sanityLength;

                            return par;
                        }
                        else
                        {
                            // The segment does not cross inward, so the plane shifted outward by
                            // the cover is tried and the gap is added to the offset instead.
                            var offsetTrf2 = Transform.CreateTranslation(normalizedNormal * intersection.CurveIntersection.Face.CoverDistance);
                            var trfPlane2 = Plane.CreateByNormalAndOrigin(normal, offsetTrf2.OfPoint(WCSPoint));

                            var toTrimPoint = trfPlane2.IntersectWithLine(vec);

                            if (toTrimPoint != null)
                            {
                                var par = ConstraintOffset + (WCSPoint.DistanceTo(toTrimPoint));
                                return par;
                            }
                            else
                            {
                                // Neither plane is crossed, so the whole gap length joins what the
                                // walk subtracts.
                                additionalOffset += vec.Length;
                            }
                        }
                    }
                    catch
                    {
                    }

                }
            }

            // Stays true until the first curve that misses the plane, so only that curve gets the
            // tangent projection.
            var foundIntersection = true;
            // Curves are visited starting at end iEnd, in reversed order for the last curve's end.
            var backwardsIterationList = iEnd != 0 ? CurrentBar.Reverse() : CurrentBar;
            foreach (var curve in backwardsIterationList)
            {
                bool Reached = false;
                // Null means this curve does not meet the shifted plane.
                var ss = trfPlane.IntersectWithCurve(curve, DoubleUtils.GetIntersectionEpsilon(), false);
                if (ss == null)
                {
                    if (foundIntersection)
                    {
                        foundIntersection = false;
                        // The tangent at this curve's iEnd end is cast to the plane, and the
                        // distance from the curve end to the hit point is added.
                        var tngnt = CreateTangentAtEnd(curve, iEnd);

                        var projPoint = trfPlane.IntersectWithRay(tngnt, DoubleUtils.GetIntersectionEpsilon());

                        if (projPoint != null)
                        {
                            additionalOffset += tngnt.Origin.DistanceTo(projPoint);
                            // If the intersection is this curve's end, the projection alone is the
                            // conversion and it is added to the offset.
                            if (curve.GetEndPoint(iEnd).IsAlmostEqualTo(WCSPoint))
                            {
                                var par = ConstraintOffset + additionalOffset;
                                return par;
                            }
                            else
                            {
                                double param;
                                if (GeomUtils.IsOnCurve(WCSPoint, curve, out param))
                                {

                                    // The intersection lies inside this curve, so the curve length
                                    // from end iEnd up to it is added too; for example, length 4
                                    // and parameter 0.25 add 1 for iEnd 0 and 3 for iEnd 1.
                                    var par = ConstraintOffset + additionalOffset + 
                                        (iEnd == 0 ? curve.Length*param : 
                                            curve.Length - curve.Length*param );
                                    return par;
                                }
                                else
                                {
                                    additionalOffset += curve.Length;
                                    continue;
                                }
                            }



                        }
                    }

                    // Handles later curves that miss the plane, or the first one when the ray
                    // misses. If the intersection lies on this curve, only the part on one side of
                    // it is added: iEnd 0 adds the length after its parameter and iEnd 1 the
                    // length before it. Otherwise the whole length is added.
                    double otherParameter;
                    if (GeomUtils.IsOnCurve(WCSPoint, curve, out otherParameter))
                    {
                        if (iEnd == 0)
                        {
                            additionalOffset += curve.Length - curve.Length*otherParameter;
                        }
                        else
                        {
                            additionalOffset += curve.Length*otherParameter;

                        }
                    }
                    else
                    {
                        additionalOffset += curve.Length;
                    }
                }
                else
                {
                    // The curve meets the plane. Of the hits lying on the curve, take the one
                    // whose normalized parameter is closest to the intersection's parameter, or to
                    // iEnd when the intersection is not on this curve.
                    double PointParameter = double.MaxValue;
                    if (!GeomUtils.IsOnCurve(WCSPoint, curve, out var currParam))
                        currParam = iEnd;
                    foreach (var point in ss)
                    {
                        double param;
                        if (GeomUtils.IsOnCurve(point, curve, out param))
                        {
                            var sanityParam = Math.Abs(currParam - param);
                            if (PointParameter > sanityParam)
                            {
                                PointParameter = sanityParam;
                                Reached = true;
                            }
                        }
                    }

                    if (!Reached)
                    {
                        additionalOffset += curve.Length;
                    }
                    else
                    {
                        // Adds that parameter gap times the curve length and stops the walk; for
                        // example, length 6 and gap 0.5 add 3.
                        additionalOffset += curve.Length*PointParameter;
                        break;
                    }
                }
            }

            // Reached when the walk ends; for example, offset 0.2 with 0.05 walked returns 0.15.
            return ConstraintOffset - additionalOffset;
        }
    }

    /// <summary>
    /// Picks the first curve for iEnd 0 and the last curve otherwise.
    /// </summary>
    private static Curve GetCurve(this IList<Curve> curveArr, int iEnd)
    {
        return curveArr[iEnd == 0 ? 0 : curveArr.Count - 1];
    }

    /// <summary>
    /// Runs the list form on a one-bar list; the bar's Status is updated in place.
    /// </summary>
    public static bool Execute(this TrimExtendBarInfo BarCurve, ComposedFace StartConstraint, ComposedFace EndConstraint)
    {
        return Execute(new List<TrimExtendBarInfo>() { BarCurve }, StartConstraint, EndConstraint);
    }

    /// <summary>
    /// For each bar not yet BothResolved, tries each open end with Trim toward the best
    /// intersection pair, then with Extend along the end tangent. The pair is then recomputed on
    /// the changed bar and the open ends are tried once more. Returns true when the list is
    /// non-empty and not every bar failed; skipped BothResolved bars never count as failures. For
    /// example, three bars all unresolved give false, while one resolved start gives true.
    /// </summary>
    public static bool Execute(this List<TrimExtendBarInfo> BarCurves, ComposedFace StartConstraint, ComposedFace EndConstraint)
    {
        int NoSolutionExceptions = 0;
        for (int iBar = 0; iBar < BarCurves.Count; iBar++)
        {
            TrimExtendBarInfo barInfo = BarCurves[iBar];
            if (barInfo.Status != TrimExtendBarStatus.BothResolved)
            {
                var bar = barInfo.Bar;
                var StatusValue = barInfo.Status;

                // Snapshot of the bar after the last success. A failed step that changed the curve
                // count is undone from it before the next attempt.
                IList<Curve> TempBar = new List<Curve>(bar);

                // Computed once from the untouched bar and reused for both ends in the first pass.
                BarIntersectionPair bestBarIntersectionPair =
                    computeBestBarIntersectionPair(iBar, bar, StartConstraint.Faces, EndConstraint.Faces);

                // Ends already resolved by an earlier call are not touched again.
                bool StartResolved = StatusValue == TrimExtendBarStatus.StartResolved ||
                                     StatusValue == TrimExtendBarStatus.BothResolved;
                bool EndResolved = StatusValue == TrimExtendBarStatus.EndResolved ||
                                   StatusValue == TrimExtendBarStatus.BothResolved;

                if (!StartResolved)
                {
                    if (bestBarIntersectionPair != null &&
                        Trim(bestBarIntersectionPair.StartIntersection, bar, 0,
                            StartConstraint.GetOffsetForBarIndex(iBar), barInfo.barDiameter))
                    {
                        StartResolved = true;
                        TempBar = new List<Curve>(bar);
                    }

                    if (!StartResolved)
                    {
                        if (bar.Count != TempBar.Count)
                            bar = new List<Curve>(TempBar);
                        // Extend edits bar in place, and returns true without change when the end
                        // already sits on its target.
                        if (Extend(iBar, StartConstraint, bar, 0, barInfo.barDiameter))
                        {
                            StartResolved = true;
                            TempBar = new List<Curve>(bar);
                        }
                    }
                }

                if (!EndResolved)
                {
                    if (bestBarIntersectionPair != null &&
                        Trim(bestBarIntersectionPair.EndIntersection, bar, 1, EndConstraint.GetOffsetForBarIndex(iBar),
                            barInfo.barDiameter))
                    {
                        EndResolved = true;
                        TempBar = new List<Curve>(bar);
                    }

                    if (!EndResolved)
                    {
                        if (bar.Count != TempBar.Count)
                            bar = new List<Curve>(TempBar);
                        if (Extend(iBar, EndConstraint, bar, 1, barInfo.barDiameter))
                        {
                            EndResolved = true;
                            TempBar = new List<Curve>(bar);
                        }
                    }
                }

                // The second pass works on the bar as changed by the first, so a trimmed or
                // extended end can yield new intersections.
                if (!StartResolved || !EndResolved)
                    bestBarIntersectionPair = computeBestBarIntersectionPair(iBar, bar, StartConstraint.Faces, EndConstraint.Faces);
                if (!StartResolved)
                {
                    if (bestBarIntersectionPair != null &&
                        Trim(bestBarIntersectionPair.StartIntersection, bar, 0,
                            StartConstraint.GetOffsetForBarIndex(iBar), barInfo.barDiameter))
                    {
                        StartResolved = true;
                        TempBar = new List<Curve>(bar);
                    }

                    if (!StartResolved)
                    {
                        if (bar.Count != TempBar.Count)
                            bar = new List<Curve>(TempBar);
                        if (Extend(iBar, StartConstraint, bar, 0, barInfo.barDiameter))
                        {
                            StartResolved = true;
                            TempBar = new List<Curve>(bar);
                        }
                    }
                }

                if (!EndResolved)
                {
                    if (bestBarIntersectionPair != null &&
                        Trim(bestBarIntersectionPair.EndIntersection, bar, 1, EndConstraint.GetOffsetForBarIndex(iBar),
                            barInfo.barDiameter))
                    {
                        EndResolved = true;
                        TempBar = new List<Curve>(bar);
                    }

                    if (!EndResolved)
                    {
                        if (bar.Count != TempBar.Count)
                            bar = new List<Curve>(TempBar);
                        if (Extend(iBar, EndConstraint, bar, 1, barInfo.barDiameter))
                        {
                            EndResolved = true;
                            TempBar = new List<Curve>(bar);
                        }
                    }
                }

                // A bar with neither side resolved keeps its old status and is counted as a
                // failure.
                if (StartResolved & EndResolved) BarCurves[iBar].Status = TrimExtendBarStatus.BothResolved;
                else if (StartResolved && !EndResolved) BarCurves[iBar].Status = TrimExtendBarStatus.StartResolved;
                else if (!StartResolved && EndResolved) BarCurves[iBar].Status = TrimExtendBarStatus.EndResolved;
                else NoSolutionExceptions++;
            }
        }

        return BarCurves.Count != 0 && NoSolutionExceptions != BarCurves.Count;
    }

    /// <summary>
    /// Trim with rollback. The bar is cloned curve by curve first; if TrimImpl returns false, the
    /// clones replace the bar's contents in the same list object.
    /// </summary>
    private static bool Trim(BarIntersection bestIntersection, IList<Curve> CurrentBar, int iEnd, double Offset, double barDiameter)
    {

        IList<Curve> TempCurveArr = new List<Curve>();
        foreach (var Cv in CurrentBar)
        {
            TempCurveArr.Add(Cv.Clone());
        }

        var retVal = TrimImpl(bestIntersection, CurrentBar, iEnd, Offset, barDiameter);

        if (!retVal)
        {
            CurrentBar.Clear();
            foreach (var Cv in TempCurveArr)
            {
                CurrentBar.Add(Cv.Clone());
            }

        }
        return retVal;

    }

    /// <summary>
    /// Moves end iEnd of the bar to the intersection, shifted along the bar by the offset. With a
    /// cover distance, the offset is first converted by ComputeTotalOffset on a cloned bar with
    /// excess curves removed. A nonzero offset is then walked from the intersection across
    /// neighbouring curves; if the bar runs out before the distance does, the end is extended along
    /// its tangent. A zero offset trims right at the intersection.
    /// </summary>
    private static bool TrimImpl(BarIntersection bestIntersection, IList<Curve> CurrentBar, int iEnd, double Offset, double barDiameter)
    {


        if (bestIntersection == null)
        {
            return false;
        }

        // currCurve is the curve holding the intersection; the walk below may move on to its
        // neighbours.
        var currCurveIndex = bestIntersection.CurveIndex(CurrentBar);
        var currCurve = CurrentBar[currCurveIndex];



        // These clones are used only for the offset conversion, so RemoveExcessCurves here does
        // not touch the real bar.
        IList<Curve> TempCurveArr = new List<Curve>();
        foreach (var Cv in CurrentBar)
        {
            TempCurveArr.Add(Cv.Clone());
        }

        var NewOffset = Offset;
        if (!bestIntersection.CurveIntersection.Face.CoverDistance.IsAlmostZero())
        {
            if (!bestIntersection.RemoveExcessCurves(TempCurveArr, iEnd, currCurveIndex))
            {
                return false;
            }
            NewOffset = bestIntersection.ComputeTotalOffset(TempCurveArr, default, Offset, iEnd);
        }

        var bestPoint = bestIntersection.GetWCSPoint();

        double currparam;
        // The intersection must lie on its own curve to give a normalized parameter to walk from.
        if (!GeomUtils.IsOnCurve(bestPoint, currCurve, out currparam))
        {
            return false;
        }


        if (NewOffset != 0)
        {
            if (bestIntersection == null)
            {
                return false;
            }

            var param = 0.0;
            if (!GeomUtils.IsOnCurve(bestPoint, currCurve, out param))
            {
                return false;
            }

            var absParam = Math.Abs(NewOffset);
            if (NewOffset.IsAlmostZero())
            {
                return false;
            }
            else
            {

                // alongStart walks toward lower indices and curve starts, and goBackwards allows
                // the tangent fallback. A positive offset at iEnd 0 or a negative one at iEnd 1
                // walks toward the start, and only positive offsets may fall back to extending.
                var alongStart = true;
                var goBackwards = true;
                if (iEnd == 0)
                {
                    if (NewOffset.IsGreaterThan(0))
                    {
                        alongStart = true;
                    }
                    else
                    {
                        alongStart = false;
                        goBackwards = false;
                    }
                }
                else
                {
                    if (NewOffset.IsGreaterThan(0))
                    {
                        alongStart = false;
                    }
                    else
                    {
                        alongStart = true;
                        goBackwards = false;
                    }
                }

                // curveLength is the length available on the current curve, and param -1 marks
                // that the walk has entered a neighbour at the end facing it. For example, with
                // iEnd 0, offset 5 and param 0.25 on curve 2 of length 8: 2 is available, 3
                // remain, and curve 1 of length 10 covers them.
                double curveLength = 0;
                if (alongStart)
                {
                    curveLength = currCurve.ApproximateLength * param;
                    while (currCurveIndex != 0)
                    {
                        if (curveLength.IsGreaterThanOrAlmostEqual(absParam))
                            break;

                        absParam -= curveLength;

                        currCurveIndex--;
                        currCurve = CurrentBar[currCurveIndex];
                        curveLength = currCurve.ApproximateLength;
                        param = -1;

                    }
                }
                else
                {
                    curveLength = currCurve.ApproximateLength * (1 - param);
                    while (currCurveIndex != CurrentBar.Count - 1)
                    {
                        if (curveLength.IsGreaterThanOrAlmostEqual(absParam))
                            break;

                        absParam -= curveLength;

                        currCurveIndex++;
                        currCurve = CurrentBar[currCurveIndex];
                        curveLength = currCurve.ApproximateLength;
                        param = -1;

                    }
                }
                // Applied to the real bar with the index the walk reached; false abandons the trim
                // and Trim restores the bar.
                if (!bestIntersection.RemoveExcessCurves(CurrentBar, iEnd, currCurveIndex))
                {
                    return false;
                }

                if (curveLength.IsGreaterThanOrAlmostEqual(absParam))
                {

                    // Still on the intersection's curve, so the point's arc length is moved by the
                    // distance; for example, param 0.5 on length 8 moved 2 toward the start gives
                    // 2/8 = 0.25.
                    if (!param.IsAlmostEqual(-1))
                    {
                        var curveLn = currCurve.ApproximateLength;

                        var currPoint = param * curveLn;

                        var offPoint = currPoint;
                        if (alongStart)
                        {
                            offPoint -= absParam;
                        }
                        else
                        {
                            offPoint += absParam;
                        }
                        var offParam = offPoint / curveLn;
                        var tPoint = currCurve.Evaluate(offParam, true);

                        return DoTrim(CurrentBar, currCurve, tPoint, iEnd, barDiameter);
                    }
                    else
                    {
                        // On a neighbour, distance is measured from the end the walk entered at.
                        // Walking toward the start enters at the curve's end, so length 10 with 3
                        // remaining gives 0.7.
                        var curveLn = currCurve.ApproximateLength;

                        var currParam = absParam / curveLn;
                        if (alongStart)
                            currParam = 1 - currParam;

                        var tPoint = currCurve.Evaluate(currParam, true);

                        return DoTrim(CurrentBar, currCurve, tPoint, iEnd, barDiameter);
                    }
                }
                else
                {
                    // Distance is left over after the last curve. A positive offset extends past
                    // the bar end along its tangent by the remainder; a negative one fails.
                    if (!goBackwards)
                        return false;
                    var tngnt = CreateTangentAtEnd(currCurve, iEnd);

                    var tngPoint = tngnt.Evaluate(Math.Abs(absParam - curveLength), false);

                    return DoExtend(CurrentBar, currCurve, tngPoint, iEnd, barDiameter);
                }
            }
        }
        else
        {
            // Zero offset: drop the curves beyond the intersection, and trim only if the point is
            // not already the curve's end.
            if (!bestIntersection.RemoveExcessCurves(CurrentBar, iEnd, currCurveIndex))
            {
                return false;
            }
            if (bestPoint.IsAlmostEqualTo(currCurve.GetEndPoint(iEnd)))
            {
                return true;
            }
            else
            {
                return DoTrim(CurrentBar, currCurve, bestPoint, iEnd, barDiameter);
            }
        }



    }

    /// <summary>
    /// Replaces the end curve at iEnd with a piece cut at bestPoint, keeping the far end. Lines are
    /// rebuilt between the point and the kept end; arcs are rebuilt through the point, the kept end
    /// and a point midway in parameter. Other curve types fail. A piece shorter than the diameter
    /// multiple may instead be merged by extending a collinear neighbour.
    /// </summary>
    private static bool DoTrim(IList<Curve> CurrentBar, Curve curve, XYZ bestPoint, int iEnd, double barDiameter)
    {
        Curve newSegment = null;
        double removedLength = 0;
        try
        {
            if (curve is Line)
            {
                if (iEnd == 0)
                {
                    // removedLength holds the length of the piece being kept; the catch uses it to
                    // decide whether the curve may be dropped.
                    removedLength = bestPoint.DistanceTo(curve.GetEndPoint(1));

                    newSegment = Line.CreateBound(bestPoint, curve.GetEndPoint(1));
                }
                else
                {
                    removedLength = bestPoint.DistanceTo(curve.GetEndPoint(0));
                    newSegment = Line.CreateBound(curve.GetEndPoint(0), bestPoint);
                }
            }

            else if (curve is Arc arc)
            {
                IntersectionResult t = curve.Project(bestPoint);

                if (t != null)
                {
                    // Normalized parameter of the point. The interior point for Arc.Create sits
                    // halfway to the kept end; for example, tParam 0.4 gives 0.7 for iEnd 0 and
                    // 0.2 for iEnd 1.
                    var tParam = curve.ComputeNormalizedParameter(t.Parameter);

                    double iParam = 0;
                    if (iEnd == 0)
                    {
                        iParam = (1 + tParam) / 2;

                    }
                    else
                    {
                        iParam = (tParam) / 2;
                    }

                    var currPoint = curve.Evaluate(iParam, true);
                    if (iEnd == 0)
                    {
                        // The chord sum through the middle point approximates the kept arc length.
                        removedLength = bestPoint.DistanceTo(currPoint) + currPoint.DistanceTo(curve.GetEndPoint(1));
                        newSegment = Arc.Create(bestPoint, curve.GetEndPoint(1), currPoint);
                    }
                    else
                    {
                        removedLength = bestPoint.DistanceTo(currPoint) + currPoint.DistanceTo(curve.GetEndPoint(0));
                        newSegment = Arc.Create(curve.GetEndPoint(0), bestPoint, currPoint);
                    }

                }
                else
                {
                    return false;
                }

            }
            else return false;
        }
        catch
        {

            // Creating the piece threw. If the piece is no longer than the short-curve tolerance,
            // the whole end curve is dropped, unless it is the bar's only curve.
            if (removedLength < DoubleUtils.ShortCurveLenghtTollerance ||
                DoubleUtils.AreEqual(DoubleUtils.ShortCurveLenghtTollerance, removedLength))
            {

                if (CurrentBar.Count == 1)
                    return false;
                CurrentBar.RemoveAt(iEnd == 0 ? 0 : CurrentBar.Count() - 1);
                return true;
            }


            return false;
        }
        if (newSegment != null)
        {
            // Long enough pieces, or a single-curve bar, simply replace the end curve. The Count
            // <= 1 check also guarantees that a neighbour exists for the else branch.
            if (newSegment.ApproximateLength >= DoubleUtils.GetExtendedCurveLengthDiameterMultiplier() * barDiameter || CurrentBar.Count <= 1)
            {
                CurrentBar.RemoveAt(iEnd == 0 ? 0 : CurrentBar.Count() - 1);
                CurrentBar.Insert(iEnd == 0 ? 0 : CurrentBar.Count(), newSegment);
                return true;
            }
            else
            {
                // Compares the neighbour's direction with the cut curve's direction, both taken at
                // the joint between them. If they run along one line, the short piece can be
                // absorbed by extending the neighbour instead.
                var nBasis = iEnd == 0 ? CurrentBar.ElementAt(1).ComputeDerivatives(iEnd, true).BasisX.Normalize() : CurrentBar.ElementAt(CurrentBar.Count - 2).ComputeDerivatives(iEnd, true).BasisX.Normalize();
                var nBasis2 = curve.ComputeDerivatives((1 - iEnd), true).BasisX.Normalize();
                if (FreeFormCurveUtils.AreVecsAlmostColinear(nBasis2, nBasis))
                {
                    // Copy of the list, kept for restoring if the merge does not land close
                    // enough.
                    var curr = new List<Curve>(CurrentBar);

                    CurrentBar.RemoveAt(iEnd == 0 ? 0 : CurrentBar.Count - 1);
                    var ExtendResult = DoExtend(CurrentBar, iEnd == 0 ? CurrentBar.ElementAt(0) : CurrentBar.ElementAt(CurrentBar.Count - 1), bestPoint, iEnd, barDiameter);
                    if (ExtendResult)
                    {

                        // The merge is accepted when the neighbour's new end lies within the
                        // smaller of the five-millimetre tolerance and a quarter diameter of the
                        // short piece's free end.
                        if (DoubleUtils.IsLessOrAlmostEqual(newSegment.GetEndPoint(iEnd).DistanceTo(
                                 iEnd == 0 ? CurrentBar.ElementAt(0).GetEndPoint(iEnd) : CurrentBar.ElementAt(CurrentBar.Count - 1).GetEndPoint(iEnd)),
                    DoubleUtils.Min(DoubleUtils.GetFiveMillimetersTolerance(), 0.25*barDiameter)))
                            return true;
                    }


                    CurrentBar.Clear();
                    foreach (var cv in curr)
                    {
                        CurrentBar.Add(cv);
                    }
                }

            }
            // Fallback: the short piece becomes the new end curve.
            CurrentBar.RemoveAt(iEnd == 0 ? 0 : CurrentBar.Count() - 1);
            CurrentBar.Insert(iEnd == 0 ? 0 : CurrentBar.Count(), newSegment);
            return true;

        }

        return false;
    }

    /// <summary>
    /// Handles an extension target that lies behind the bar end; dfParam is the negative tangent
    /// parameter, and its size is the distance to move inward. Whole end curves that fit within it
    /// are removed, and the rest is trimmed off the new end curve. For example, lengths 4 then 6,
    /// iEnd 0 and dfParam -5 remove the first curve and cut the second at 1/6.
    /// </summary>
    private static bool GoBackAndTrim(IList<Curve> CurrentBar, Curve curve, int iEnd, double dfParam, double dfOffset, double barDiameter)
    {
        if (dfOffset != 0)
        {
            var absParam = Math.Abs(dfParam);
            var iCountingIndex = iEnd == 0 ? 0 : CurrentBar.Count() - 1;
            var iIncrement = iEnd == 0 ? 1 : -1;
            while (iCountingIndex != (iEnd == 0 ? CurrentBar.Count : -1))
            {
                var CurrLength = CurrentBar[iCountingIndex].Length;
                if (absParam > CurrLength || DoubleUtils.IsZero(absParam - CurrLength))
                {
                    absParam -= CurrLength;
                }
                else
                {
                    break;
                }

                iCountingIndex += iIncrement;
            }

            // The distance reached or exceeded the full bar length, so nothing is left to trim.
            if (iCountingIndex == (iEnd == 0 ? CurrentBar.Count : -1))
            {
                return false;
            }
            else
            {
                var iCountingStart = iEnd == 0 ? 0 : CurrentBar.Count() - 1;

                while (iCountingStart != iCountingIndex && CurrentBar.Count > 0)
                {
                    CurrentBar.RemoveAt(iEnd == 0 ? 0 : CurrentBar.Count() - 1);
                    iCountingStart += iIncrement;
                }

                // The distance ended exactly on a joint, so removing curves was enough.
                if (DoubleUtils.IsZero(absParam))
                {
                    return true;
                }
                curve = CurrentBar[iEnd == 0 ? 0 : CurrentBar.Count() - 1];

                var CurrLength = curve.Length;
                var Param = 0.0;
                if (iEnd == 0)
                {
                    Param = Math.Abs(absParam) / CurrLength;

                }
                else
                {
                    // Measured from the last curve's end; length 6 with 1 remaining gives 5/6.
                    Param = (CurrLength - Math.Abs(absParam)) / CurrLength;
                }

                var second = curve.Evaluate(Param, true);

                if (!GeomUtils.IsOnCurve(second, curve))
                {
                    return false;
                }
                return DoTrim(CurrentBar, curve, second, iEnd, barDiameter);

            }
        }
        return false;
    }

    /// <summary>
    /// Extends end iEnd toward the constraint faces along the end tangent. The nearest intersection
    /// by ResultComparer is moved along the tangent by the converted offset. A target behind the
    /// end goes to GoBackAndTrim, one ahead goes to DoExtend, and one at the end succeeds without
    /// change.
    /// </summary>
    public static bool Extend(int barIndex, ComposedFace Constraint, IList<Curve> CurrentBar, int iEnd, double barDiameter)
    {
        if (CurrentBar.Count <= 0)
            return false;

        var curve = CurrentBar[iEnd == 0 ? 0 : CurrentBar.Count - 1];
        var ln = CreateTangentAtEnd(curve, iEnd);

        // Only the tangent line is intersected with the faces; the bar curves are passed for the
        // single-surface case.
        var intersections = getAllIntersections(barIndex, [ln], CurrentBar, Constraint.Faces);

        if(intersections is null || intersections.Count == 0)
            return false;

        var result = GetBestIntersection(intersections, CurrentBar, iEnd);

        var WCSPoint = result.GetWCSPoint();

        var totalOffset = result.ComputeTotalOffset(CurrentBar, ln, Constraint.GetOffsetForBarIndex(barIndex), iEnd);
        var ptp = ln;
        // The tangent direction has unit length, so the shift equals totalOffset; for example,
        // 0.15 moves the point 0.15 outward.
        Transform offsetTrf = Transform.CreateTranslation(ptp.Direction * totalOffset);
        XYZ toSolve = offsetTrf.OfPoint(WCSPoint);

        if (toSolve.IsAlmostEqualTo(curve.GetEndPoint(iEnd)))
            return true;
        // The parameter on the unbound tangent is the signed distance from the end, which is the
        // line's origin; it is negative when the target lies inside the bar.
        var trgetParam = ln.Project(toSolve);

        if (trgetParam.Parameter < 0)
            return GoBackAndTrim(CurrentBar, curve, iEnd, trgetParam.Parameter, totalOffset, barDiameter);

        WCSPoint = toSolve;

        return DoExtend(CurrentBar, curve, WCSPoint, iEnd, barDiameter);
    }

    /// <summary>
    /// Lengthens end iEnd to bestPoint. A line is rebuilt from the point to its kept end. An arc is
    /// continued along its own circle when the gap is short; otherwise a separate line is added
    /// between the arc end and the point. Returns false for other curve types or when an arc cannot
    /// be built.
    /// </summary>
    private static bool DoExtend(IList<Curve> CurrentBar, Curve curve, XYZ bestPoint, int iEnd, double barDiameter)
    {
        Curve newSegment = null;
        Curve overExtendedSegment = null;
        double addedLength = 0;
        if (curve is Line)
        {
            try
            {
                addedLength = iEnd == 0 ? bestPoint.DistanceTo(curve.GetEndPoint(1)) : bestPoint.DistanceTo(curve.GetEndPoint(0));
                overExtendedSegment = iEnd == 0 ? Line.CreateBound(bestPoint, curve.GetEndPoint(1)) : Line.CreateBound(curve.GetEndPoint(0), bestPoint);
            }
            catch
            {
                // A point too close for the line to be built drops the end curve.
                if (addedLength < DoubleUtils.ShortCurveLenghtTollerance || DoubleUtils.AreEqual(DoubleUtils.ShortCurveLenghtTollerance, addedLength))
                {
                    CurrentBar.RemoveAt(iEnd == 0 ? 0 : CurrentBar.Count() - 1);

                    return true;
                }

                return false;
            }
        }
        else if (curve is Arc e)
        {
            try
            {
                addedLength = iEnd == 0 ? bestPoint.DistanceTo(curve.GetEndPoint(0)) : bestPoint.DistanceTo(curve.GetEndPoint(1));

                // Gaps under the diameter multiple continue the circle: the new angular span is
                // (length + gap) / radius, measured from the far end. For example, radius 2,
                // length 3 and gap 0.5 give 1.75 radians, and the old midpoint stays the interior
                // point.
                if (addedLength < DoubleUtils.GetExtendedCurveLengthDiameterMultiplier()*barDiameter)
                {
                    var extendedArc = (curve as Arc);
                    var offParam = curve.GetEndParameter(0);
                    var endparam = curve.GetEndParameter(1);
                    var fLen = curve.Length + addedLength;

                    var tParam = fLen / extendedArc.Radius;
                    var param = iEnd == 0 ? endparam - tParam : offParam + tParam;

                    var newPt = curve.Evaluate(param, false);
                    overExtendedSegment = iEnd == 0 ? Arc.Create(newPt, curve.GetEndPoint(1), curve.Evaluate(0.5, true)) : Arc.Create(curve.GetEndPoint(0), newPt, curve.Evaluate(0.5, true));
                }
                else
                {
                    // Longer gaps keep the arc and bridge to the point with a straight line,
                    // inserted before it or appended after it.
                    newSegment = iEnd == 0 ? Line.CreateBound(bestPoint, curve.GetEndPoint(0)) : Line.CreateBound(curve.GetEndPoint(1), bestPoint);
                }
            }
            catch
            {
                return false;
            }

        }
        else return false;
        // Insert index for a bridging line: the front for iEnd 0, after the last curve otherwise.
        var OvereExtendedIndex = iEnd == 0 ? 0 : CurrentBar.Count();
        if (newSegment != null)
        {
            CurrentBar.Insert(OvereExtendedIndex, newSegment);
            return true;
        }

        // Replace index for an over-extended curve: the end curve itself.
        OvereExtendedIndex = iEnd == 0 ? 0 : CurrentBar.Count() - 1;
        if (overExtendedSegment != null)
        {
            CurrentBar.RemoveAt(OvereExtendedIndex);
            CurrentBar.Insert(OvereExtendedIndex, overExtendedSegment);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects BarIntersection results of the given curves with the faces. A lone FreeFormSurface
    /// is intersected in one call together with the bar's curves; otherwise every curve is
    /// intersected with every face. Returns null, not an empty list, for empty input or when there
    /// are no hits.
    /// </summary>
    private static List<BarIntersection> getAllIntersections(int barIndex, IList<Curve> curvesToIntersect, IList<Curve> barCurves, IList<FreeFormFace> faces)
    {
        if (curvesToIntersect == null || curvesToIntersect.Count == 0 || faces == null || faces.Count == 0)
            return null;
        var bestIntersections = new List<BarIntersection>();
        if (faces.Count == 1 && faces[0] is FreeFormSurface ffSurface)
        {

            var intersection = ffSurface.GetBarIntersectionWithPlane(barIndex, curvesToIntersect, barCurves);

            if (intersection != null)
                bestIntersections.Add(intersection);
        }
        else
        {

            for (int i = 0; i < curvesToIntersect.Count; i++)
            {

                foreach (var freeFormFace in faces)
                {
                    var currentBarIntersection =
                        freeFormFace.getBarIntersections(curvesToIntersect[i]);

                    bestIntersections.AddRange(currentBarIntersection.ToList());
                }
            }
        }

        if (bestIntersections.Count != 0)
            return bestIntersections;

        return null;
    }

    /// <summary>
    /// The caller ensures at least one entry. With several, a sorted copy ordered by ResultComparer
    /// for bar end iEnd supplies the first.
    /// </summary>
    private static BarIntersection GetBestIntersection(List<BarIntersection> originalIntersections, IList<Curve> curves, int iEnd)
    {
        if (originalIntersections.Count == 1)
            return originalIntersections.First();

        var comparer = new ResultComparer(curves, iEnd);

        var bestArr = new List<BarIntersection>(originalIntersections);
        bestArr.Sort(comparer);

        return bestArr.First();

    }

    /// <summary>
    /// Chooses one start/end intersection pair for the bar. Every bar curve is intersected with
    /// both face sets, and a point found by both sets is kept only on the side it is nearer to
    /// along the bar, or only as an end hit at mid-length. Among candidate pairs, the one whose
    /// shorter side distance is largest wins, with ties going to the larger longer side.
    /// </summary>
    private static BarIntersectionPair computeBestBarIntersectionPair(int barIndex, IList<Curve> bar, IList<FreeFormFace> startConstraints, IList<FreeFormFace> endConstraints)
    {

        var sIntersections = new List<BarIntersection>();
        if (startConstraints != null && startConstraints.Count > 0)
        {
            sIntersections = getAllIntersections(barIndex, bar, bar, startConstraints);
        }

        var eIntersections = new List<BarIntersection>();
        if (endConstraints != null && endConstraints.Count > 0)
        {
            eIntersections = getAllIntersections(barIndex, bar, bar, endConstraints);
        }

        if (sIntersections != null && sIntersections.Count > 0 && eIntersections != null && eIntersections.Count > 0)
        {
            var comparer = new XyzEqualityComparer();

            // Start hits whose point also appears among end hits, compared with
            // XyzEqualityComparer.
            var intersectionsForBothConstraints =
                new List<BarIntersection>(sIntersections.Where(xx => eIntersections.Select(yy => yy.WCSPoint).Contains(xx.WCSPoint, comparer)));
            if (intersectionsForBothConstraints.Count() > 0)
            {
                foreach (var commonIntersection in intersectionsForBothConstraints)
                {
                    var length = bar.Sum(xx => xx.Length);
                    var start = CurveUtils.distanceAlongSuccesiveCurvesBetweenPoints(bar, commonIntersection.WCSPoint, commonIntersection.CurveIndex(bar), 0);
                    // For example, bar length 10 and a shared point 3 from the start give start 3
                    // and end 7. The end-side copy (7 from the end) is removed, so the point stays
                    // a start hit.
                    var end = length - start;

                    if (DoubleUtils.AreEqual(start, end, DoubleUtils.GetTolerance()))
                    {
                        sIntersections.RemoveAll(xx => xx.WCSPoint.IsAlmostEqualTo(commonIntersection.WCSPoint, DoubleUtils.GetTolerance()));
                    }
                    else
                    {
                        var maxLength = DoubleUtils.Max(start, end);
                        sIntersections.RemoveAll(xx => xx.WCSPoint.IsAlmostEqualTo(commonIntersection.WCSPoint) && DoubleUtils.AreEqual(CurveUtils.distanceAlongSuccesiveCurvesBetweenPoints(bar, xx.WCSPoint, xx.CurveIndex(bar), 0), maxLength));

                        eIntersections.RemoveAll(xx => xx.WCSPoint.IsAlmostEqualTo(commonIntersection.WCSPoint) && DoubleUtils.AreEqual(CurveUtils.distanceAlongSuccesiveCurvesBetweenPoints(bar, xx.WCSPoint, xx.CurveIndex(bar), 1), maxLength));
                    }
                }
            }
        }

        var result = getAllValidIntersectionPairs(bar, sIntersections, eIntersections);

        if (result != null && result.Count > 0)
        {
            // For example, candidates with distances (2,3) and (1,6) have minimums 2 and 1, so
            // (2,3) wins.
            var maxMinStartEndDistance = result.Max(xx => DoubleUtils.Min(xx.StartDistance, xx.EndDistance));
            return result.Where(xx => DoubleUtils.AreEqual(DoubleUtils.Min(xx.StartDistance, xx.EndDistance), maxMinStartEndDistance, DoubleUtils.GetTolerance())).OrderByDescending(xx => DoubleUtils.Max(xx.StartDistance, xx.EndDistance)).First();
        }
        return null;
    }

    /// <summary>
    /// Builds candidate pairs from distances along the bar, with start hits measured from the start
    /// and end hits from the end.
    /// </summary>
    private static List<BarIntersectionPair> getAllValidIntersectionPairs(IList<Curve> bar, List<BarIntersection> startIntersections, List<BarIntersection> endIntersections)
    {
        var StartValid = startIntersections != null && startIntersections.Count > 0;
        var EndValid = endIntersections != null && endIntersections.Count > 0;

        if (!StartValid && !EndValid)
            return null;
        var intersectionPairs = new List<BarIntersectionPair>();
        if (StartValid & EndValid)
        {
            var LengthOfBar = bar.Sum(xx => xx.Length);
            foreach (var startInt in startIntersections)
            {
                var startDist = CurveUtils.distanceAlongSuccesiveCurvesBetweenPoints(bar, startInt.WCSPoint, startInt.CurveIndex(bar), 0);

                foreach (var endInt in endIntersections)
                {
                    var endDist = CurveUtils.distanceAlongSuccesiveCurvesBetweenPoints(bar, endInt.WCSPoint, endInt.CurveIndex(bar), 1);

                    // Start and end hits at the same spot: only the side nearer its end is kept,
                    // and the end side at mid-length.
                    if (DoubleUtils.AreEqual(startDist + endDist, LengthOfBar, DoubleUtils.GetTolerance()))
                    {
                        if (DoubleUtils.AreEqual(startDist, endDist, DoubleUtils.GetTolerance()))
                        {
                            intersectionPairs.Add(new BarIntersectionPair(null, 0, endInt, endDist));
                        }
                        else
                        {
                            if (DoubleUtils.Min(startDist, endDist) == startDist)
                            {
                                intersectionPairs.Add(new BarIntersectionPair(startInt, startDist, null, 0));
                            }
                            else
                            {
                                intersectionPairs.Add(new BarIntersectionPair(null, 0, endInt, endDist));
                            }
                        }
                    }
                    else if (startDist + endDist < LengthOfBar)
                    {
                        // Hits that leave bar between them, such as start 2 and end 3 on length
                        // 10, form a full pair. Overlapping ones, whose sum exceeds the length,
                        // are skipped.
                        intersectionPairs.Add(new BarIntersectionPair(startInt, startDist, endInt, endDist));
                    }
                }
            }
        }

        // A single full pair is returned alone; otherwise every start and end hit is also offered
        // as a one-sided pair.
        if (intersectionPairs.Count == 1 && intersectionPairs.First().StartIntersection != null &&
            intersectionPairs.First().EndIntersection != null)
            return intersectionPairs;
        if (StartValid)
        {
            foreach (var startInt in startIntersections)
            {
                if (startInt != null)
                {
                    var startDist = CurveUtils.distanceAlongSuccesiveCurvesBetweenPoints(bar, startInt.WCSPoint, startInt.CurveIndex(bar), 0);
                    intersectionPairs.Add(new BarIntersectionPair(startInt, startDist, null, 0));
                }
            }
        }

        if (EndValid)
        {
            foreach (var endInt in endIntersections)
            {
                if (endInt != null)
                {
                    var endDist = CurveUtils.distanceAlongSuccesiveCurvesBetweenPoints(bar, endInt.WCSPoint, endInt.CurveIndex(bar), 1);
                    intersectionPairs.Add(new BarIntersectionPair(null, 0, endInt, endDist));
                }
            }
        }

        // Returns null rather than an empty list when nothing was found.
        if (intersectionPairs.Count != 0)
            return intersectionPairs;
        return null;
    }
}
