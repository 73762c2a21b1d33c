/*
 * Supplies three custom handle behaviours for free-form rebar, each saying which constraint
 * targets its handle accepts and, for two of them, turning a drag transform into a change of
 * constraint distance. One behaviour accepts only constraints to another rebar's edge and takes
 * its positive direction from the default interior direction. The set-end behaviour drags the
 * start or end of a bar set: it picks a reference point on the outermost bars, finds the nearest
 * bar of the rebar targeted by custom handle 1, and measures the signed drag along that bar's
 * constrained edge. It adds that to the custom-target distance. The start/end-of-bar behaviour
 * either moves a planar surface constraint along its normal or adds a signed offset along the
 * bar's end tangent to a cover or host-face distance.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ReinforcementUtilities;

namespace FreeFormRebar
{
    /// <summary>
    /// Class wrapping behavior to use for a constraint to another rebar's edge.
    /// </summary>
    internal class MorphedOtherRebarConstraintImpl : CustomHandleBehaviorWrapper
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        internal MorphedOtherRebarConstraintImpl() { }

        /// <summary>
        /// Returns a fixed positive direction for an edge.  This should be well-defined
        /// as long as the non-fillet portion of the edge is well-defined.
        /// </summary>
        /// <param name="targetRebar">The rebar.</param>
        /// <param name="barIndex">The bar index (meaningless for free-form rebar).</param>
        /// <param name="edgeIndex">The edge index.</param>
        /// <returns>The positive direction.</returns>
        public override XYZ GetPositiveDirectionForTargetRebarEdge(Rebar targetRebar, int barIndex, int edgeIndex)
        {
            // The result is the default interior direction that FreeFormRebarDBInterfaceImpl
            // computes for this edge of the target rebar, with barIndex passed on unchanged.
            return FreeFormRebarDBInterfaceImpl.getDefaultInteriorDir(targetRebar, barIndex, edgeIndex);
        }

        /// <summary>
        /// Only a constraint to another rebar's edge is accepted, and the handle can never be
        /// dragged, so its position follows only from that constraint.
        /// </summary>
        public override bool HandleAllowsConstraintToOtherRebarEdge() { return true; }
        public override bool HandleAllowsConstraintToHostEdge() { return false; }
        public override bool HandleAllowsConstraintToHostEdgeCover() { return false; }
        public override bool HandleAllowsConstraintToHostFaceOrToCover() { return false; }
        public override bool IsDraggable(Rebar rebar) { return false; }
        public override bool HandleAllowsConstraintToCustomTarget() { return false; }
        public override bool HandleAllowsConstraintToSurface() { return false; }
    }

    /// <summary>
    /// Class wrapping behavior for what happens when constrain from no bars to the start or end of a bar.
    /// This is used to drag the start or end of a bar.
    /// </summary>
    internal class MorphedEndOfSetImpl : CustomHandleBehaviorWrapper
    {
        /// <summary>
        /// 0 selects the start of the set (custom tag 2, first bar position, smallest edge index);
        /// any other value is handled as the end, though the sign helpers test for exactly 0 or 1.
        /// </summary>
        int m_end;
        internal MorphedEndOfSetImpl(int end)
        {
            m_end = end;
        }

        public override bool HandleAllowsConstraintToOtherRebarEdge() { return false; }
        public override bool HandleAllowsConstraintToHostEdge() { return false; }
        public override bool HandleAllowsConstraintToHostEdgeCover() { return false; }
        public override bool HandleAllowsConstraintToHostFaceOrToCover() { return false; }
        public override bool HandleAllowsConstraintToSurface() { return false; }
        public override bool IsDraggable(Rebar rebar)
        {
            // A null rebar or a rebar with a single bar position is not draggable here.
            return rebar != null && rebar.NumberOfBarPositions > 1;
        }

        public override void DragHandle(Rebar rebar, Transform dragTrf)
        {
            // The start handle is found by custom tag 2 and the end handle by tag 3; if the handle
            // or its preferred constraint is missing, the drag changes nothing.
            int handleTag = (m_end == 0 ? 2 : 3);
            RebarConstraintsManager mgr = rebar.GetRebarConstraintsManager();
            RebarConstrainedHandle hostHandle = mgr.GetAllHandles()
              .FirstOrDefault(h => h.GetHandleType() == RebarHandleType.Custom && h.GetCustomHandleTag() == handleTag);
            if (hostHandle == null) { return; }
            RebarConstraint constraint = mgr.GetPreferredConstraintOnHandle(hostHandle);
            if (constraint == null) { return; }
            int numPositions = rebar.NumberOfBarPositions;
            View curView = rebar.Document.ActiveView;
            XYZ pointOnView = null;
            // In a non-3D view that has a cut plane, the reference point is where a bar crosses
            // that plane. The search begins at the first position for the start, or the last for
            // the end, and steps inward until some centerline curve meets the plane.
            if (curView != null && curView.ViewType != ViewType.ThreeD)
            {
                Plane viewCutPlane = ReinfUtilitiesWrapper.GetViewCutPlane(curView);
                if (viewCutPlane != null)
                {
                    int pos = (m_end == 0 ? 0 : numPositions - 1);
                    while (m_end == 0 ? pos < numPositions : pos >= 0)
                    {
                        IList<Curve> curves = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, pos);
                        foreach (Curve curve in curves)
                        {
                            IList<XYZ> intersections = FreeFormCurveUtils.IntersectWithCurve(viewCutPlane, curve,
                                                                                DoubleUtils.GetTolerance(), false);
                            if (intersections != null && intersections.Count > 0)
                            {
                                // Only the first intersection of the first crossing curve is kept;
                                // the remaining curves and positions are not examined.
                                pointOnView = intersections[0];
                                break;
                            }
                        }
                        if (pointOnView != null) { break; }
                        if (m_end == 0) { pos++; } else { pos--; }
                    }
                }
            }

            // In 3D views, or when no bar crosses the cut plane, the point
            // FreeFormCurveUtils.Evaluate gives at 0.5 over the outermost bar's centerline curves
            // is used instead.
            if (pointOnView == null)
            {
                IList<Curve> curves = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves,
                                                                (m_end == 0 ? 0 : rebar.NumberOfBarPositions - 1));
                pointOnView = FreeFormCurveUtils.Evaluate(curves, 0.5);
            }

            Rebar otherRebar = null;
            // The seeds make the scan below pick the lowest edge index for the start (any index
            // beats int.MaxValue) and the highest for the end (any index beats -1).
            int constrainedEdgeIdx = (m_end == 0 ? int.MaxValue : -1);
            // Custom handle tag 1 must carry a preferred constraint to another rebar with at least
            // one edge property; otherwise the drag is abandoned.
            RebarConstrainedHandle otherHandle = mgr.GetAllHandles().FirstOrDefault(h => h.GetHandleType() == RebarHandleType.Custom &&
                                                                                     h.GetCustomHandleTag() == 1);
            if (otherHandle == null) { return; }
            RebarConstraint otherConstraint = mgr.GetPreferredConstraintOnHandle(otherHandle);
            if (otherConstraint == null || !otherConstraint.IsToOtherRebar()) { return; }
            IList<ConstraintToRebarEdgeProperties> toRebarEdgeProps = otherConstraint.GetConstraintToRebarEdgeProperties();
            if (toRebarEdgeProps == null || toRebarEdgeProps.Count == 0) { return; }
            // The target rebar comes from the first edge property, while the edge index is scanned
            // across all of them.
            otherRebar = rebar.Document.GetElement(toRebarEdgeProps[0].GetTargetRebarEdge().TargetRebarId) as Rebar;
            foreach (ConstraintToRebarEdgeProperties edgeProps in toRebarEdgeProps)
            {
                int idx = edgeProps.GetTargetRebarEdge().TargetEdgeIndex;
                if (m_end == 0)
                {
                    if (idx < constrainedEdgeIdx) { constrainedEdgeIdx = idx; }
                }
                else
                {
                    if (idx > constrainedEdgeIdx) { constrainedEdgeIdx = idx; }
                }
            }

            if (otherRebar == null) { return; }
            Curve closestCurve = null;
            double closestCurveDist = double.MaxValue;
            int closestBarIdx = -1;
            // Each bar position of the target rebar is tried on the chosen edge, skipping
            // positions whose curve list is too short or holds null there. Shape-driven bars get
            // their position transform applied first. Strict less-than keeps the earlier position
            // when two are equally close.
            for (int ii = 0; ii < otherRebar.NumberOfBarPositions; ii++)
            {
                IList<Curve> curvesForBar = otherRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, ii);
                if (curvesForBar.Count <= constrainedEdgeIdx || curvesForBar[constrainedEdgeIdx] == null) { continue; }
                Curve curveForBar = curvesForBar[constrainedEdgeIdx];
                if (otherRebar.IsRebarShapeDriven())
                {
                    curveForBar = MathUtils.TransformCurve(curveForBar, otherRebar.GetShapeDrivenAccessor().GetBarPositionTransform(ii));
                }
                IntersectionResult result = curveForBar.Project(pointOnView);
                if (result != null)
                {
                    if (MathComparisonUtils.IsLessThan(result.Distance, closestCurveDist))
                    {
                        closestCurveDist = result.Distance;
                        closestCurve = curveForBar.Clone();
                        closestBarIdx = ii;
                    }
                }
            }

            if (closestCurve == null) { return; }
            // When the matched free-form bar is ordered opposite to its shape, the curve is
            // reversed so the direction-based sign rules below see the shape's order.
            if (otherRebar.IsRebarFreeForm() && otherRebar.GetFreeFormAccessor().IsBarMatchedWithShapeInReverseOrder(closestBarIdx))
            {
                closestCurve = closestCurve.CreateReversed();
            }

            // The signed drag is added to the current distance, for example 1.0 plus -0.25 gives
            // 0.75, and the constraint is then stored back as preferred.
            double dragDist = getSignedOffset(m_end, closestCurve, pointOnView, dragTrf);
            constraint.SetDistanceToCustomTarget(constraint.GetDistanceToCustomTarget() + dragDist);
            mgr.SetPreferredConstraint(constraint);
        }

        private double getSignedOffset(int end, Curve curve, XYZ dragPoint, Transform dragTrf)
        {
            // Lines take the line path and every other curve takes the arc path.
            if (curve as Line != null)
            {
                return getSignedOffsetForLine(end, curve as Line, dragPoint, dragTrf);
            }
            else
            {
                return getSignedOffsetForArc(end, curve as Arc, dragPoint, dragTrf);
            }
        }

        private double getSignedOffsetForLine(int end, Line line, XYZ dragPoint, Transform dragTrf)
        {
            if (line == null) { return 0; }
            // Projecting onto an unbound copy measures drags that fall past the edge's ends. The
            // distance is between the projections of the point before and after the transform. It
            // is negative when the movement opposes the line direction, then flipped again for end
            // 1: a move from x=2 to x=5 along +X gives 3 at the start and -3 at the end.
            Line unboundLine = Line.CreateUnbound(line.GetEndPoint(0), line.Direction);
            IntersectionResult iRes1 = unboundLine.Project(dragPoint);
            IntersectionResult iRes2 = unboundLine.Project(dragTrf.OfPoint(dragPoint));
            if (iRes1 == null || iRes2 == null) { return 0; }
            XYZ proj1 = line.Evaluate(iRes1.Parameter, false);
            XYZ proj2 = line.Evaluate(iRes2.Parameter, false);
            double dist = (proj1 - proj2).GetLength();

            if (MathComparisonUtils.IsLessThan((proj2 - proj1).DotProduct(line.Direction), 0))
            {
                dist *= -1;
            }

            if (end == 1)
            {
                dist *= -1;
            }

            return dist;
        }

        private double getSignedOffsetForArc(int end, Arc arc, XYZ dragPoint, Transform dragTrf)
        {
            IList<Curve> allCurves = new List<Curve>();

            // The arc is extended by 100000-long tangent lines so a drag past either arc end still
            // lands on the chain: index 0 runs into the arc start, 1 is the arc and 2 leaves the
            // arc end.
            XYZ tanDir = arc.ComputeDerivatives(0, true).BasisX * (-1);
            allCurves.Add(Line.CreateBound(arc.GetEndPoint(0) + (tanDir * 100000.0), arc.GetEndPoint(0)));
            allCurves.Add(arc);
            tanDir = arc.ComputeDerivatives(1, true).BasisX;
            allCurves.Add(Line.CreateBound(arc.GetEndPoint(1), arc.GetEndPoint(1) + (tanDir * 100000.0)));

            int curveIdx = 0;
            double rawParam = 0;
            XYZ projPoint = getProjectionOnCurves(allCurves, dragPoint, out curveIdx, out rawParam);

            int offsetCurveIdx = 0;
            double offsetRawParam = 0;
            // The second projection is of the transformed projection point, not of the transformed
            // original point, and its curve index and raw parameter are compared with the first.
            XYZ offsetProjPoint = getProjectionOnCurves(allCurves, dragTrf.OfPoint(projPoint), out offsetCurveIdx, out offsetRawParam);

            double dist = getDistAlongCurves(allCurves, curveIdx, rawParam, offsetCurveIdx, offsetRawParam);

            // At the start, moving backward along the chain (to a lower index, or on the same
            // curve to a parameter not greater) makes the distance negative. At the end, moving
            // forward does. For example, a start drag from the arc onto the exit line stays
            // positive.
            if (end == 0)
            {
                if (offsetCurveIdx < curveIdx)
                {
                    dist *= -1;
                }
                else if (curveIdx == offsetCurveIdx && MathComparisonUtils.IsLessThanOrAlmostEqual(offsetRawParam, rawParam))
                {
                    dist *= -1;
                }
            }
            else
            {
                if (offsetCurveIdx > curveIdx)
                {
                    dist *= -1;
                }
                else if (curveIdx == offsetCurveIdx && MathComparisonUtils.IsGreaterThan(offsetRawParam, rawParam))
                {
                    dist *= -1;
                }
            }
            
            return dist;
        }

        /// <summary>
        /// Finds the length along the chain between two (index, raw parameter) locations. On one
        /// curve it bounds between the parameters in increasing order, and equal parameters give 0.
        /// Across curves it orders the pair so the initial index is lower, trims both end pieces to
        /// their junctions and sums the pieces. The trimmed pieces are written back into the
        /// caller's list.
        /// </summary>
        private double getDistAlongCurves(IList<Curve> allCurves, int curveIdxInitial, double paramInitial,
                                          int curveIdxFinal, double paramFinal)
        {
            if (curveIdxInitial == curveIdxFinal)
            {
                Curve curveDist = null;
                if (MathComparisonUtils.IsLessThan(paramInitial, paramFinal))
                {
                    curveDist = makeBoundSafe(allCurves[curveIdxInitial], paramInitial, paramFinal);
                }
                else
                {
                    curveDist = makeBoundSafe(allCurves[curveIdxInitial], paramFinal, paramInitial);
                }
                if (curveDist != null) { return curveDist.Length; }
                return 0;
            }
            else if (curveIdxInitial < curveIdxFinal)
            {
                if (curveIdxInitial == 0)
                {
                    // A start on the entry line is bounded from the drag parameter to where the
                    // arc's start projects on that line, which is the junction.
                    IntersectionResult iRes = allCurves[0].Project(allCurves[1].GetEndPoint(0));
                    if (iRes == null) { return 0; }
                    allCurves[0] = makeBoundSafe(allCurves[0], paramInitial, iRes.Parameter);
                }
                else if (curveIdxInitial == 1)
                {
                    // A start on the arc keeps the part from the drag parameter to the arc's raw
                    // end parameter.
                    allCurves[1] = makeBoundSafe(allCurves[1], paramInitial, allCurves[1].ComputeRawParameter(1.0));
                }
                else if (curveIdxInitial == 2)
                {
                    IntersectionResult iRes = allCurves[2].Project(allCurves[1].GetEndPoint(1));
                    if (iRes == null) { return 0; }
                    allCurves[2] = makeBoundSafe(allCurves[2], iRes.Parameter, paramInitial);
                }
                else
                {
                    return 0;
                }

                if (curveIdxFinal == 0)
                {
                    allCurves[0] = makeBoundSafe(allCurves[0], allCurves[0].ComputeRawParameter(0), paramFinal);
                }
                else if (curveIdxFinal == 1)
                {
                    // A finish on the arc keeps the part from the arc's raw start parameter to the
                    // drag parameter.
                    allCurves[1] = makeBoundSafe(allCurves[1], allCurves[1].ComputeRawParameter(0), paramFinal);
                }
                else if (curveIdxFinal == 2)
                {
                    if (curveIdxInitial == 2)
                    {
                        allCurves[2] = makeBoundSafe(allCurves[2], allCurves[2].ComputeRawParameter(0), paramFinal);
                    }
                    else
                    {
                        // A finish on the exit line, reached from an earlier curve, is bounded
                        // from the projection of the arc's end to the drag parameter.
                        IntersectionResult iRes = allCurves[2].Project(allCurves[1].GetEndPoint(1));
                        if (iRes == null) { return 0; }
                        allCurves[2] = makeBoundSafe(allCurves[2], iRes.Parameter, paramFinal);
                    }
                }
                else
                {
                    return 0;
                }

                double dist = 0;
                // Curves strictly between the two locations are summed whole, and null pieces add
                // nothing. For example, 2 on the entry line, an arc of length 3 and 1 on the exit
                // line sum to 6.
                for (int ii = curveIdxInitial; ii <= curveIdxFinal; ii++)
                {
                    if (allCurves[ii] != null) { dist += allCurves[ii].ApproximateLength; }
                }
                return dist;
            }
            else
            {
                return getDistAlongCurves(allCurves, curveIdxFinal, paramFinal, curveIdxInitial, paramInitial);
            }
        }

        /// <summary>
        /// Returns a bounded copy, or null when the parameters are almost equal or MakeBound throws
        /// InvalidOperationException; callers count null as zero length.
        /// </summary>
        private Curve makeBoundSafe(Curve curve, double paramStart, double paramEnd)
        {
            Curve retVal = curve.Clone();
            try
            {
                if (MathComparisonUtils.IsAlmostEqual(paramStart, paramEnd))
                {
                    return null; // avoid creating tiny curves
                }
                retVal.MakeBound(paramStart, paramEnd);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                return null;
            }
            return retVal;
        }

        /// <summary>
        /// Keeps the curve with the smallest projection distance; strict less-than gives the lower
        /// index at a junction tie. When nothing projects, it returns null with index 0 and
        /// parameter 0.
        /// </summary>
        private XYZ getProjectionOnCurves(IList<Curve> curves, XYZ point, out int curveIdx, out double rawParam)
        {
            XYZ projPoint = null;
            curveIdx = 0;
            rawParam = 0;

            double minProjDist = double.MaxValue;
            for (int ii = 0; ii < curves.Count; ii++)
            {
                Curve curve = curves[ii];
                IntersectionResult iRes = curve.Project(point);
                if (iRes != null)
                {
                    if (MathComparisonUtils.IsLessThan(iRes.Distance, minProjDist))
                    {
                        minProjDist = iRes.Distance;
                        projPoint = iRes.XYZPoint;
                        curveIdx = ii;
                        rawParam = iRes.Parameter;
                    }
                }
            }

            return projPoint;
        }

        /// <summary>
        /// The custom target is the constraint whose distance DragHandle adjusts through
        /// SetDistanceToCustomTarget.
        /// </summary>
        public override bool HandleAllowsConstraintToCustomTarget() { return true; }
    }

    /// <summary>
    /// Class wrapping behavior for what happens when constrain between a single rebar and another rebar, host element,
    /// operation line or host element, view, etc.. and the customer has chosen the start or end edge of the bar.  This class handles
    /// where the user can drag from, any valid constraints, etc.
    /// </summary>
    internal class MorphedStartEndOfBarImpl : CustomHandleBehaviorWrapper
    {
        /// <summary>
        /// 0 selects the StartOfBar handle and any other value the EndOfBar handle; it also picks
        /// the first or last centerline curve and the endpoint used in DragHandle.
        /// </summary>
        int m_end;
        internal MorphedStartEndOfBarImpl(int end)
        {
            m_end = end;
        }

        public override bool HandleAllowsConstraintToOtherRebarEdge() { return false; }
        public override bool HandleAllowsConstraintToHostEdge() { return false; }
        public override bool HandleAllowsConstraintToHostEdgeCover() { return false; }
        /// <summary>
        /// Host face or cover and surface are the accepted targets; DragHandle handles a surface on
        /// its own and treats anything else as cover or host face.
        /// </summary>
        public override bool HandleAllowsConstraintToHostFaceOrToCover() { return true; }
        public override bool HandleAllowsConstraintToSurface() { return true; }
        /// <summary>
        /// Draggable only when the matching start or end handle exists and has a preferred
        /// constraint.
        /// </summary>
        public override bool IsDraggable(Rebar rebar)
        {
            RebarConstraintsManager mgr = rebar.GetRebarConstraintsManager();
            RebarConstrainedHandle edgeHandle = mgr.GetAllHandles().FirstOrDefault(h => (m_end == 0 ? h.GetHandleType() == RebarHandleType.StartOfBar :
                                                                                                      h.GetHandleType() == RebarHandleType.EndOfBar));
            if (edgeHandle == null) { return false; }

            RebarConstraint constraint = mgr.GetPreferredConstraintOnHandle(edgeHandle);
            if (constraint == null) { return false; }
            return true;    
        }

        public override void DragHandle(Rebar rebar, Transform dragTrf)
        {
            RebarConstraintsManager mgr = rebar.GetRebarConstraintsManager();
            RebarConstrainedHandle edgeHandle = mgr.GetAllHandles().FirstOrDefault(h => (m_end == 0 ? h.GetHandleType() == RebarHandleType.StartOfBar :
                                                                                                      h.GetHandleType() == RebarHandleType.EndOfBar));
            if (edgeHandle == null) { return; }

            RebarConstraint constraint = mgr.GetPreferredConstraintOnHandle(edgeHandle);
            if (constraint == null) { return; }

            if (constraint.IsToSurface())
            {
                // Only planar surfaces are moved, and other surfaces leave the constraint
                // unchanged. The plane shifts along its normal by the normal part of the drag of
                // its origin: with origin (0,0,0), normal +Z and a drag by (1,2,3), the new plane
                // passes through (0,0,3). A new constraint replaces the old one.
                Plane planeOnSurface = constraint.GetSurfaceForConstraintToSurface() as Plane;
                if (planeOnSurface == null) { return; }
                XYZ newPoint = dragTrf.OfPoint(planeOnSurface.Origin);

                Line normalLine = Line.CreateUnbound(planeOnSurface.Origin, planeOnSurface.Normal);
                IntersectionResult iRes = normalLine.Project(newPoint);
                if (iRes == null) { return; }
                Plane newPlaneOnSurface = Plane.CreateByNormalAndOrigin(planeOnSurface.Normal, iRes.XYZPoint);
                RebarConstraint newConstraint = RebarConstraint.CreateConstraintToSurface(edgeHandle, newPlaneOnSurface);
                mgr.SetPreferredConstraint(newConstraint);
            }
            else
            {
                // Other constraints use bar position 0: the endpoint of the first curve for the
                // start or the last curve for the end is transformed and projected back onto the
                // centerline curves.
                IList<Curve> curves = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
                Curve curve = curves[(m_end == 0 ? 0 : curves.Count - 1)];
                if (curve == null) { return; }
                XYZ pnt = curve.GetEndPoint(m_end);
                XYZ newPoint = dragTrf.OfPoint(pnt);
                XYZ proj = FreeFormCurveUtils.ProjectPoint(curves, newPoint);

                XYZ projDir = (proj - pnt).Normalize();
                XYZ tanDir = CurveUtils.getCurveTangent(curve, m_end);

                // Negating the start tangent makes it point out of the bar, as the end tangent
                // does, so at both ends a projection moving outward gives a positive offset. For
                // example, an end with tangent +X and a projection 0.5 further along +X adds 0.5.
                if (m_end == 0) { tanDir = -tanDir; }
                int mult = (MathComparisonUtils.IsLessThan(projDir.DotProduct(tanDir), 0) ? -1 : 1);
                double offset = mult * proj.DistanceTo(pnt);

                // A cover constraint changes its distance to cover and any other changes its
                // distance to the host face. The constraint is then stored back as preferred.
                if (constraint.IsToCover())
                {
                    constraint.SetDistanceToTargetCover(constraint.GetDistanceToTargetCover() + offset);
                }
                else
                {
                    constraint.SetDistanceToTargetHostFace(constraint.GetDistanceToTargetHostFace() + offset);
                }
                mgr.SetPreferredConstraint(constraint);
            }
        }

        public override bool HandleAllowsConstraintToCustomTarget() { return false; }
    }
}
