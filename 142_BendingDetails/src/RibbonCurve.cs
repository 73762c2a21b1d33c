/*
 * Models one piece of a bent rebar ribbon so it can be tested for clashes. Each piece is a main
 * curve with an optional fillet and hook line. Each of these has two copies offset by half the bar
 * diameter in the plane set by the normal, and there are short crosswise lines at the two ends of
 * the piece. The constructor builds all of these, and IntersectWith tests every stored curve of
 * one ribbon against every curve of another, with filters picked by each curve's type.
 * enlargeCurve lengthens a straight main curve at its end and returns the translation the caller
 * can apply to following curves; CreateTransformed rebuilds a new instance from transformed
 * inputs.
 */
using Autodesk.Revit.DB;
using ReinforcementUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BendingDetails
{
    /// <summary>
    /// Container of a curve within a ribbon.
    /// </summary>
    internal class RibbonCurve
    {
        /// <summary>
        /// Tags each curve returned by getAllCurvesThatCanBeIntersected. In IntersectWith, segment
        /// turns on the optional near-end filter and curvePerpOnSegmentEnlarged turns on the
        /// midpoint filter, while fillet, hookLine and curvePerpOnSegment are tested with no
        /// filter.
        /// </summary>
        private enum CurveType
        {
            segment,
            fillet,
            hookLine,
            curvePerpOnSegment,
            curvePerpOnSegmentEnlarged,
        };

        /// <summary>
        /// Lower bound for computePerpOnCurveAtEnd and enlargeCurve: a half-width or line length at
        /// or below half of ribbonThickness is replaced by half of ribbonThickness times
        /// histeresisFactor, so the new value sits 10 percent above the threshold rather than on
        /// it.
        /// </summary>
        const double ribbonThickness = 0.0051205291145833328;
        const double histeresisFactor = 1.1;

        Curve m_curve; //the segment
        /// <summary>
        /// Crosswise lines at the first and last end of the piece, one bar diameter long unless
        /// widened; each bool records the widening and selects the CurveType tag.
        /// </summary>
        Curve m_curvePerpStart;
        bool m_curvePerpStartEnlarged;
        Curve m_curvePerpEnd;
        bool m_curvePerpEndEnlarged;

        /// <summary>
        /// Main curve shifted by plus and minus half the bar diameter; either stays null when
        /// CreateOffset throws, and the null is then skipped when curves are gathered.
        /// </summary>
        Curve m_curveOffset1;
        Curve m_curveOffset2;

        //hook fillet
        Curve m_filletCurve;
        /// <summary>
        /// Fillet offsets, built only when a fillet is given.
        /// </summary>
        Curve m_filletCurveOffset1;
        Curve m_filletCurveOffset2;

        /// <summary>
        /// Hook line and its two offsets, all null when no hook is given.
        /// </summary>
        Curve m_hookLineCurve;
        Curve m_hookLineCurveOffset1;
        Curve m_hookLineCurveOffset2;

        /// <summary>
        /// Plane normal, used as the CreateOffset reference direction and crossed with the tangent
        /// to get the crosswise direction.
        /// </summary>
        XYZ m_normalOnCurve;
        double m_barDiameter;

        /// <summary>
        /// The direction of a line.
        /// </summary>
        public XYZ Direction
        {
            get { return (m_curve as Line) == null ? null : (m_curve as Line).Direction; }
        }
        /// <summary>
        /// The curve.
        /// </summary>
        public Curve Curve
        {
            get { return m_curve; }
        }
        /// <summary>
        /// The fillet curve.
        /// </summary>
        public Curve FilletCurve
        {
            get { return m_filletCurve; }
        }
        /// <summary>
        /// The hookline curve.
        /// </summary>
        public Curve HookLineCurve
        {
            get { return m_hookLineCurve; }
        }
        /// <summary>
        /// The normal.
        /// </summary>
        public XYZ Normal
        {
            get { return m_normalOnCurve; }
        }
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <param name="filletCurve">The fillet curve.</param>
        /// <param name="hookLineCurve">The hook line curve.</param>
        /// <param name="normalOnCurve">The normal.</param>
        /// <param name="barDiameter">The bar diameter.</param>
        public RibbonCurve(Curve curve, Curve filletCurve, Curve hookLineCurve, 
            XYZ normalOnCurve, double barDiameter)
        {
            // CreateTransformed with the identity gives the instance its own curve objects, so
            // enlargeCurve can replace them without touching the caller's curves.
            m_curve = curve.CreateTransformed(Transform.Identity);
            m_filletCurve = filletCurve != null ? filletCurve.CreateTransformed(Transform.Identity) : null;
            m_hookLineCurve = hookLineCurve != null ? hookLineCurve.CreateTransformed(Transform.Identity) : null;
            m_normalOnCurve = normalOnCurve;
            m_barDiameter = barDiameter;
            m_curveOffset1 = offsetCurve(m_curve, 1);
            m_curveOffset2 = offsetCurve(m_curve, -1);

            if (m_filletCurve != null)
            {
                m_filletCurveOffset1 = offsetCurve(m_filletCurve, 1);
                m_filletCurveOffset2 = offsetCurve(m_filletCurve, -1);
            }

            if (m_hookLineCurve != null)
            {
                m_hookLineCurveOffset1 = offsetCurve(m_hookLineCurve, 1);
                m_hookLineCurveOffset2 = offsetCurve(m_hookLineCurve, -1);
            }

            // Without a hook both crosswise lines sit on the main curve at normalized parameters 0
            // and 1. With a hook, the line on the hook side goes on the hook line's free end
            // instead; the else branch also covers a hook with no fillet, which isWithHookAtStart
            // reports as false.
            if (hookLineCurve == null)
            {
                m_curvePerpStart = computePerpOnCurveAtEnd(m_curve, 0, out m_curvePerpStartEnlarged);
                m_curvePerpEnd = computePerpOnCurveAtEnd(m_curve, 1, out m_curvePerpEndEnlarged);
            }
            else
            {
                if (isWithHookAtStart())
                {
                    m_curvePerpStart = computePerpOnCurveAtEnd(hookLineCurve, 0, out m_curvePerpStartEnlarged);
                    m_curvePerpEnd = computePerpOnCurveAtEnd(m_curve, iEnd: 1, out m_curvePerpEndEnlarged);
                }
                else
                {
                    m_curvePerpStart = computePerpOnCurveAtEnd(m_curve, 0, out m_curvePerpStartEnlarged);
                    m_curvePerpEnd = computePerpOnCurveAtEnd(hookLineCurve, iEnd: 1, out m_curvePerpEndEnlarged);
                }
            }
        }

        /// <summary>
        /// Returns a line through the curve end at normalized parameter iEnd, perpendicular to the
        /// tangent and lying in the normal's plane, one bar diameter long. Example: barDiameter
        /// 0.004 gives halfWidth 0.002, which is at or below ribbonThickness/2 ≈ 0.00256, so the
        /// half-length becomes ≈ 0.00282 and wasEnlarged is set.
        /// </summary>
        private Curve computePerpOnCurveAtEnd(Curve segmentCurve, int iEnd, out bool wasEnlarged)
        {
            wasEnlarged = false;
            // With normalized parameter 0 or 1, Origin is the end point and BasisX is the tangent
            // there.
            var derivatives = segmentCurve.ComputeDerivatives(iEnd, true);
            var rebarNormal = derivatives.BasisX.Normalize();
            double halfWidth = m_barDiameter / 2.0;
            XYZ perpToCurve = (rebarNormal.CrossProduct(m_normalOnCurve)).Normalize() * halfWidth;
            if (MathUtils.isLessOrAlmostEqualThan(halfWidth,
                ribbonThickness / 2.0))
            {
                perpToCurve = perpToCurve.Normalize() * (ribbonThickness / 2.0) * histeresisFactor; 
                wasEnlarged = true;
            }
            // The line spans both sides of the end point, so its midpoint is the end point itself.
            Curve perpCurve = Line.CreateBound((derivatives.Origin + perpToCurve), (derivatives.Origin - perpToCurve));

            return perpCurve;
        }

        /// <summary>
        /// True when the hook line's end meets the fillet's start, meaning the chain runs hook
        /// line, fillet, main curve; false when either curve is missing.
        /// </summary>
        private bool isWithHookAtStart()
        {
            if (m_hookLineCurve == null)
                return false;

            if (m_filletCurve == null)
                return false;

            return m_hookLineCurve.Evaluate(1.0, true)
                .IsAlmostEqualTo(m_filletCurve.Evaluate(0.0, true));
        }

        /// <summary>
        /// Mirror of isWithHookAtStart: true when the fillet's end meets the hook line's start, so
        /// the hook follows the main curve.
        /// </summary>
        private bool isWithHookAtEnd()
        {
            if (m_hookLineCurve == null)
                return false;

            if (m_filletCurve == null)
                return false;

            return m_hookLineCurve.Evaluate(0.0, true)
                .IsAlmostEqualTo(m_filletCurve.Evaluate(1.0, true));
        }

        /// <summary>
        /// Offsets by half the bar diameter toward the side given by sign (1 or -1); the Revit
        /// InvalidOperationException that CreateOffset can throw is swallowed and null is returned.
        /// </summary>
        private Curve offsetCurve(Curve curveToOffset, int sign)
        {
            Curve offset = null;
            try
            {

                offset = curveToOffset.CreateOffset(m_barDiameter / 2.0 * sign, m_normalOnCurve);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {

            }

            return offset;
        }
        /// <summary>
        /// Check if the curve is a line.
        /// </summary>
        /// <returns>True if the curve is a line.</returns>
        public bool IsLine()
        {
            return (m_curve as Line) != null;
        }
        /// <summary>
        /// Check if the curve intersect with another curve.
        /// </summary>
        /// <param name="otherCurve">The other curve.</param>
        /// <param name="considerIntersectionOnlyIfNearToEnd">True if the intersect has to be near to the end.</param>
        /// <returns>True if the curves intersect.</returns>
        public bool IntersectWith(RibbonCurve otherCurve, bool considerIntersectionOnlyIfNearToEnd = false)
        {
            // Compares every pair across the two ribbons and stops at the first hit; both lists
            // include the crosswise lines.
            var allCurves = getAllCurvesThatCanBeIntersected();
            var otherCurves = otherCurve.getAllCurvesThatCanBeIntersected();

            foreach(var curveAndType in allCurves)
            {
                foreach(var otherCurveAndType in otherCurves)
                {
                    // The near-end restriction only applies to segment-tagged curves, so fillets,
                    // hook lines and crosswise lines on either side still count anywhere along
                    // their length.
                    bool considerIntersectionOnlyIfNearToFirstCurveEnd = 
                        considerIntersectionOnlyIfNearToEnd && curveAndType.Item2 == CurveType.segment;
                    bool considerIntersectionOnlyIfNearToSecondCurveEnd =
                        considerIntersectionOnlyIfNearToEnd && otherCurveAndType.Item2 == CurveType.segment;
                    bool considerIntersectionOnFirstDiameter = 
                        curveAndType.Item2 == CurveType.curvePerpOnSegmentEnlarged;
                    bool considerIntersectionOnSecondDiameter =
                        otherCurveAndType.Item2 == CurveType.curvePerpOnSegmentEnlarged;

                    bool intersect = areCurvesIntersectingNearEndOrOverlapped(curveAndType.Item1, otherCurveAndType.Item1,
                        considerIntersectionOnlyIfNearToFirstCurveEnd, considerIntersectionOnlyIfNearToSecondCurveEnd,
                        considerIntersectionOnFirstDiameter, considerIntersectionOnSecondDiameter);

                    if (intersect)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order is main curve, fillet and hook groups, each followed by its offsets, then the two
        /// crosswise lines; ComputeOutline passes true to leave the crosswise lines out.
        /// </summary>
        private IList<Tuple<Curve, CurveType>> getAllCurvesThatCanBeIntersected(bool ignoreCurvePerpOnSegment = false)
        {
            IList<Tuple<Curve, CurveType>> allCurves = new List<Tuple<Curve, CurveType>>();
            allCurves.Add(new Tuple<Curve, CurveType>(m_curve, CurveType.segment));
            if (m_curveOffset1 != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_curveOffset1, CurveType.segment));

            if (m_curveOffset2 != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_curveOffset2, CurveType.segment));


            if (m_filletCurve != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_filletCurve, CurveType.fillet));

            if (m_filletCurveOffset1 != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_filletCurveOffset1, CurveType.fillet));

            if (m_filletCurveOffset2 != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_filletCurveOffset2, CurveType.fillet));


            if (m_hookLineCurve != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_hookLineCurve, CurveType.hookLine));

            if (m_hookLineCurveOffset1 != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_hookLineCurveOffset1, CurveType.hookLine));

            if (m_hookLineCurveOffset2 != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_hookLineCurveOffset2, CurveType.hookLine));


            if (!ignoreCurvePerpOnSegment && m_curvePerpStart != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_curvePerpStart,
                    m_curvePerpStartEnlarged ? CurveType.curvePerpOnSegmentEnlarged : CurveType.curvePerpOnSegment));

            if (!ignoreCurvePerpOnSegment && m_curvePerpEnd != null)
                allCurves.Add(new Tuple<Curve, CurveType>(m_curvePerpEnd,
                    m_curvePerpEndEnlarged ? CurveType.curvePerpOnSegmentEnlarged : CurveType.curvePerpOnSegment));
            return allCurves;
        }
        /// <summary>
        /// Straight parallel pairs are handled by projection, since a detailed intersection of
        /// parallel lines does not give a single crossing point; every other pair goes through
        /// Curve.Intersect and the optional end and midpoint filters.
        /// </summary>
        private bool areCurvesIntersectingNearEndOrOverlapped(Curve curve1, Curve curve2,
            bool considerIntersectionOnlyIfCloseToFirstCurveEnd, bool considerIntersectionOnlyIfCloseToSecondCurveEnd,
            bool considerIntersectionOnFirstDiameter, bool considerIntersectionOnSecondDiameter)
        {
            if (curve1 is Line line1 && curve2 is Line line2)
            {
                // A parallel pair returns from inside this branch and never reaches
                // Curve.Intersect below.
                if (MathUtils.IsParallelApproxTo(line1.Direction.Normalize(), line2.Direction) != 0)
                {
                    // Projects an end point of a line, or, when useTheHalfDimaterEnd is set, the
                    // point half a bar diameter before (iEnd 0) or after (iEnd 1) its midpoint.
                    // This keeps only a bar-diameter-wide middle part of a widened crosswise line:
                    // a 0.0056-long line with bar diameter 0.004 is reduced to the span from
                    // −0.002 to +0.002 around its midpoint.
                    IntersectionResult projectEndPoint(Curve curveToProjectOn, Curve curveToGetPointToProject, int iEnd, bool useTheHalfDimaterEnd)
                    {
                        IntersectionResult result = null;
                        if (useTheHalfDimaterEnd)
                        {
                            var curveToGetPoint = curveToGetPointToProject as Line;
                            XYZ p = curveToGetPoint.Evaluate(0.5, true);
                            p = iEnd == 0 ? 
                                p - curveToGetPoint.Direction.Normalize() * m_barDiameter / 2.0 :
                                p + curveToGetPoint.Direction.Normalize() * m_barDiameter / 2.0;

                            result = curveToProjectOn.Project(p);
                        }
                        else
                        {
                            result = curveToProjectOn.Project(curveToGetPointToProject.GetEndPoint(iEnd));
                        }
                        return result;
                    }
                    // Unbound line through line2's start; projection parameters on it are signed
                    // distances along line2 from its start, so line2's own points project to 0 and
                    // its length.
                    var curve2NewEnd = Line.CreateUnbound(line2.GetEndPoint(0), line2.Direction.Normalize());
                    // For parallel lines the distance from line1's first point to this line is
                    // their lateral gap; a gap above one bar diameter ends the test with false.
                    var result1MinmDistanceEnd = projectEndPoint(curve2NewEnd, line1, 0, considerIntersectionOnFirstDiameter);
                    if (result1MinmDistanceEnd != null &&
                        MathUtils.isLessOrAlmostEqualThan(result1MinmDistanceEnd.Distance,
                        m_barDiameter))
                    {
                        var result1MaxDistanceEnd = projectEndPoint(curve2NewEnd, line1, 1, considerIntersectionOnFirstDiameter);
                        var result2MinmDistanceEnd = projectEndPoint(curve2NewEnd, line2, 0, considerIntersectionOnSecondDiameter);
                        var result2MaxDistanceEnd = projectEndPoint(curve2NewEnd, line2, 1, considerIntersectionOnSecondDiameter);
                        if (result1MaxDistanceEnd == null || result2MinmDistanceEnd == null || result2MaxDistanceEnd == null)
                            return false;

                        // Closed-interval test with tolerance; it expects paramMin not to exceed
                        // paramMax.
                        static bool check(double paramBetween, double paramMin, double paramMax)
                        {

                            if (MathUtils.isLessOrAlmostEqualThan(paramBetween, paramMax) &&
                                MathUtils.isGreaterThanOrAlmostEqual(paramBetween, paramMin))
                            {
                                return true;
                            }
                            return false;
                        }
                        // The lines touch when an end of either one projects inside the other's
                        // parameter range, e.g. line1 spanning 2 to 5 and line2 spanning 0 to 3
                        // hits case 1 with 2 in [0, 3].
                        bool intersectCase1 = check(result1MinmDistanceEnd.Parameter, result2MinmDistanceEnd.Parameter,
                            result2MaxDistanceEnd.Parameter);
                        bool intersectCase2 = check(result1MaxDistanceEnd.Parameter, result2MinmDistanceEnd.Parameter,
                            result2MaxDistanceEnd.Parameter);
                        bool intersectCase3 = check(result2MinmDistanceEnd.Parameter, result1MinmDistanceEnd.Parameter,
                            result1MaxDistanceEnd.Parameter);
                        bool intersectCase4 = check(result2MaxDistanceEnd.Parameter, result1MinmDistanceEnd.Parameter,
                            result1MaxDistanceEnd.Parameter);
                        if (intersectCase1 || intersectCase2 || intersectCase3 || intersectCase4)
                            return true;

                        return false;
                    }
                    return false;
                }
            }           
            // Revit reports a crossing point as Overlap too; anything else, or no overlap data, is
            // treated as no intersection.
            CurveIntersectResult interRes = curve1.Intersect(curve2, CurveIntersectResultOption.Detailed);
            if (interRes == null || interRes.Result != SetComparisonResult.Overlap || interRes?.GetOverlaps() == null)
                return false;

            // Only the first overlap point is used for the filters below.
            var overlappedPoint = interRes?.GetOverlaps()?[0].Point;

            // Near-end filter: the point must lie within barDiameter times
            // DebugUtils.GetCloseToEndFactor() of either end.
            Func<Curve, XYZ, bool> isOverlappedPointInCurveEndArea = (curve, point) =>
            {
                var distanceEnd1 = (curve.GetEndPoint(0) - point).GetLength();
                var distanceEnd2 = (curve.GetEndPoint(1) - point).GetLength();
                if (MathUtils.isLessOrAlmostEqualThan(distanceEnd1, m_barDiameter * DebugUtils.GetCloseToEndFactor()) ||
                    MathUtils.isLessOrAlmostEqualThan(distanceEnd2, m_barDiameter * DebugUtils.GetCloseToEndFactor()))
                {
                    return true;
                }
                return false;
            };

            // Midpoint filter for widened crosswise lines: the point must lie within half a bar
            // diameter of the line's midpoint, i.e. on the bar-width part of the line rather than
            // the extra length added for the minimum thickness.
            Func<Curve, XYZ, bool> isOverlappedPointCloseToCurve = (curve, point) =>
            {
                var distance = (curve.Evaluate(0.5, true) - point).GetLength();
                if (MathUtils.isLessOrAlmostEqualThan(distance, m_barDiameter / 2.0))
                {
                    return true;
                }
                return false;
            };

            if (considerIntersectionOnlyIfCloseToFirstCurveEnd &&
                !isOverlappedPointInCurveEndArea(curve1, overlappedPoint))
                return false;
            if (considerIntersectionOnlyIfCloseToSecondCurveEnd &&
                !isOverlappedPointInCurveEndArea(curve2, overlappedPoint))
                return false;
            if (considerIntersectionOnFirstDiameter &&
                !isOverlappedPointCloseToCurve(curve1, overlappedPoint))
                return false;
            if (considerIntersectionOnSecondDiameter &&
                !isOverlappedPointCloseToCurve(curve2, overlappedPoint))
                return false;
            return true;
        }
        /// <summary>
        /// Get the end point of the curve.
        /// </summary>
        /// <param name="iEnd">It can be 0 or 1.</param>
        public XYZ GetEndPoint(int iEnd)
        {
            return m_curve.GetEndPoint(iEnd);
        }
        /// <summary>
        /// Create a transformed curve.
        /// </summary>
        /// <param name="trf">The transform.</param>
        /// <returns>A new transformed curve.</returns>
        public RibbonCurve CreateTransformed(Transform trf)
        {
            // Only the main curve, fillet, hook and normal are transformed; the constructor then
            // recomputes the offsets and crosswise lines, including whether they need widening.
            var curveTrf = m_curve.CreateTransformed(trf);
            var filleCurveTrf = m_filletCurve != null ? m_filletCurve.CreateTransformed(trf) : null;
            var hookLineCurveTrf = m_hookLineCurve != null ? m_hookLineCurve.CreateTransformed(trf) : null;
            // OfVector applies the rotation part only, so the normal stays a direction.
            return new RibbonCurve(curveTrf, filleCurveTrf, hookLineCurveTrf, trf.OfVector(m_normalOnCurve), m_barDiameter);
        }

        /// <summary>
        /// Passes param and normalized straight to Evaluate on the main curve only, not the fillet
        /// or hook.
        /// </summary>
        internal XYZ evaluate(double param, bool normalized)
        {
            return m_curve.Evaluate(param, normalized);
        }

        /// <summary>
        /// Moves the end point of a straight main curve by offsetDist along its direction while
        /// keeping the start. trfToMoveOtherCurves returns the translation the end actually moved,
        /// and stays the identity when the main curve is not a line.
        /// </summary>
        internal void enlargeCurve(double offsetDist, bool avoidHookFilletAndCurve, 
            out Transform trfToMoveOtherCurves)
        {
            trfToMoveOtherCurves = Transform.Identity;
            var curveAsLine = m_curve as Line;
            if (curveAsLine == null)
                return;

            var curveDir = curveAsLine.Direction.Normalize();
            var newStartEndPoint = curveAsLine.GetEndPoint(0);
            var newEndEndPoint = curveAsLine.GetEndPoint(1) + curveDir * offsetDist;

            // Example: a 0.003 line with offsetDist −0.002 would become 0.001 long, at or below ≈
            // 0.00256, so it is set to ≈ 0.00282 instead.
            if (MathUtils.isLessOrAlmostEqualThan(newStartEndPoint.DistanceTo(newEndEndPoint), ribbonThickness/2))
            {
                double minimumOffsetAugment = (ribbonThickness/2.0) * histeresisFactor;
                newEndEndPoint = newStartEndPoint + curveDir * (minimumOffsetAugment);
            }

            // Signed distance the end moved, measured on the original end: ≈ 0.00282 − 0.003 ≈
            // −0.00018 in the example above, or exactly offsetDist when no clamping happens.
            double offsetFactor = (newEndEndPoint - curveAsLine.GetEndPoint(1)).DotProduct(curveDir);
            trfToMoveOtherCurves = Transform.CreateTranslation(curveDir * offsetFactor);
            m_curve = Line.CreateBound(newStartEndPoint, newEndEndPoint);

            // Offsets must be rebuilt because m_curve was replaced; the start crosswise line is
            // left as is because the start point does not move.
            m_curveOffset1 = offsetCurve(m_curve, 1);
            m_curveOffset2 = offsetCurve(m_curve, -1);
            // Unless avoidHookFilletAndCurve is set, the fillet and hook are shifted by the same
            // translation and their offsets rebuilt.
            if (m_filletCurve != null && !avoidHookFilletAndCurve)
            {
                m_filletCurve = m_filletCurve.CreateTransformed(trfToMoveOtherCurves);
                m_filletCurveOffset1 = offsetCurve(m_filletCurve, 1);
                m_filletCurveOffset2 = offsetCurve(m_filletCurve, -1);
            }

            if (m_hookLineCurve != null && !avoidHookFilletAndCurve)
            {
                m_hookLineCurve = m_hookLineCurve.CreateTransformed(trfToMoveOtherCurves);
                m_hookLineCurveOffset1 = offsetCurve(m_hookLineCurve, 1);
                m_hookLineCurveOffset2 = offsetCurve(m_hookLineCurve, -1);
            }

            // The end crosswise line follows the moved end, except when it sits on an end hook
            // that was held in place by avoidHookFilletAndCurve. The test comes after the moves,
            // which shift the fillet and hook together and so keep their endpoint match.
            bool isWithHookAtEndTest = isWithHookAtEnd();
            if (!isWithHookAtEndTest || isWithHookAtEndTest && !avoidHookFilletAndCurve)
            {
                m_curvePerpEnd = MathUtils.TransformCurve(m_curvePerpEnd, trfToMoveOtherCurves);
            }
        }

        /// <summary>
        /// The outline covers the main curve, fillet, hook line and all their offsets, without the
        /// crosswise lines.
        /// </summary>
        internal Outline ComputeOutline()
        {
            var allCurves = getAllCurvesThatCanBeIntersected(ignoreCurvePerpOnSegment: true);
            var allCurvesWithoutCurveType = allCurves.Select(c => c.Item1).ToList();
            return MathUtils.GetCurvesOutline(allCurvesWithoutCurveType);
        }
    }
}
