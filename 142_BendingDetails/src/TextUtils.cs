/*
 * Holds the option sets and per-segment records used when annotating rebar bending details, plus
 * `computeDimPointAtArcEnd`, which finds where a cross-section dimension should stop on a
 * reference arc. The option structs only copy their constructor arguments into public fields.
 * `computeDimPointAtArcEnd` reads the class field `m_curves` and takes index 0 or Count-1 as the
 * end leg and index 1 or Count-2 as the hook arc at that end. It builds a guide line from the hook
 * geometry, intersects it with the full circle of the reference arc, and keeps the hit nearest the
 * arc's real end.
 */
namespace BendingDetails;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ReinforcementUtilities;

internal partial class TextUtils
{
    public partial class BarData
    {
        /// <summary>
        /// Stores the bar's centerline curves, their normal, the hook and crank ids at both ends
        /// and the bar diameter in the matching fields.
        /// </summary>
        public BarData(IList<Curve> centerlines, XYZ centerlinesNormal, bool almostClosedContour, ElementId hookAtStart, ElementId hookAtEnd, ElementId crankAtStart, ElementId crankAtEnd, double barDiameter)
        {
            m_centerlines = centerlines;
            m_centerlinesNormal = centerlinesNormal;
            m_almostClosedContour = almostClosedContour;
            m_hookAtStart = hookAtStart;
            m_hookAtEnd = hookAtEnd;
            m_barDiameter = barDiameter;
            m_crankAtStart = crankAtStart;
            m_crankAtEnd = crankAtEnd;
        }
    }
    public struct SegmentLengthDimOptions
    {
        public bool m_segmentLengthsAsDimensions;
        public bool m_segmentLengthsForArcsAsDimensions;
        public bool m_keepTextOutside;
        public double m_segmentLengthDimensionsOffset;
        public bool m_segmentLengthForHooksEnabled;
        public bool m_otherDimsEnabled;
        public bool m_barRepresentedAsRibbon;
        public bool m_curvesAreScaled;
        public Transform m_isometricTransformation;
        public Transform m_rotAt90ToFitScheduleCell;
        public ElementId m_refLinesGStyleId;
        public Transform m_familyToViewTrf;

        /// <summary>
        /// The `orthogonalDimsEnabled` argument is stored in `m_otherDimsEnabled`. Both trailing
        /// transforms are optional and become `Transform.Identity` when omitted or null.
        /// </summary>
        public SegmentLengthDimOptions(bool segmentLengthsAsDimensions, bool segmentLengthsForArcsAsDimensions, bool keepTextOutside, double segmentLengthDimensionsOffset, bool segmentLengthForHooksEnabled, bool orthogonalDimsEnabled, bool barRepresentedAsRibbon, bool curvesAreScaled, Transform isometricTransformation, ElementId refLinesGStyleId, Transform faimlyToViewTransform = null, Transform rotAt90ToFitScheduleCell = null)
        {
            m_segmentLengthsAsDimensions = segmentLengthsAsDimensions;
            m_segmentLengthsForArcsAsDimensions = segmentLengthsForArcsAsDimensions;
            m_segmentLengthDimensionsOffset = segmentLengthDimensionsOffset;
            m_segmentLengthForHooksEnabled = segmentLengthForHooksEnabled;
            m_keepTextOutside = keepTextOutside;
            m_otherDimsEnabled = orthogonalDimsEnabled;
            m_barRepresentedAsRibbon = barRepresentedAsRibbon;
            m_curvesAreScaled = curvesAreScaled;
            m_isometricTransformation = isometricTransformation;
            m_refLinesGStyleId = refLinesGStyleId;
            // Replacing null with identity lets later code apply these transforms without testing
            // for null first.
            m_rotAt90ToFitScheduleCell = rotAt90ToFitScheduleCell ?? Transform.Identity;
            m_familyToViewTrf = faimlyToViewTransform ?? Transform.Identity;
        }
    }
    public struct AngularDimOptions
    {
        public bool m_dimHooks;
        public bool m_dimCranks;
        public bool m_hide90DegreeDims;
        public bool m_keepTextOutside;
        public double m_dimArcOffset;
        public bool m_measureInside;
        public int m_idxUnfolded;

        /// <summary>
        /// The argument order differs from the field order: `dimCranks` comes last, after
        /// `idxUnfolded`, so positional calls must follow this signature.
        /// </summary>
        public AngularDimOptions(bool dimHooks, bool hide90DegreeDims, double dimArcOffset,
                                 bool keepTextOutside, bool measureInside, int idxUnfolded, bool dimCranks)
        {
            m_dimHooks = dimHooks;
            m_hide90DegreeDims = hide90DegreeDims;
            m_dimArcOffset = dimArcOffset;
            m_keepTextOutside = keepTextOutside;
            m_measureInside = measureInside;
            m_idxUnfolded = idxUnfolded;
            m_dimCranks = dimCranks;
        }
    }
    public struct BendingDiameterDimOptions
    {
        public bool m_dimHooks;
        public bool m_radial;
        public bool m_dimFillets;
        public bool m_dimOnCenterline;
        public bool m_avoidArcHeightDimension;
        public ElementId m_radialDimTypeId;
        public ElementId m_diameterDimTypeId;

        /// <summary>
        /// `radial` comes before `dimHooks` here, unlike the field order. The two ElementIds choose
        /// the dimension types for the radial and diameter cases.
        /// </summary>
        public BendingDiameterDimOptions(bool radial, bool dimHooks, bool dimFillets, ElementId radialTypeId, ElementId diameterTypeId, bool dimOnCenterline, bool avoidArcHeightDimension)
        {
            m_dimHooks = dimHooks;
            m_dimFillets = dimFillets;
            m_radial = radial;
            m_radialDimTypeId = radialTypeId;
            m_diameterDimTypeId = diameterTypeId;
            m_dimOnCenterline = dimOnCenterline;
            m_avoidArcHeightDimension = avoidArcHeightDimension;
        }
    }

    public struct SpiralDimensionsOptions
    {
        public bool m_segmentLengthDimensionsEnabled;
        public bool m_keepTextOutside;
        public double m_segmentLengthDimensionsOffset;
        public bool m_barRepresentedAsRibbon;
        public ElementId m_refLinesGStyleId;

        public SpiralDimensionsOptions(bool segmentLengthDimensionsEnabled, bool keepTextOutside, double segmentLengthDimensionsOffset, bool barRepresentedAsRibbon, ElementId refLinesGStyleId)
        {
            m_segmentLengthDimensionsEnabled = segmentLengthDimensionsEnabled;
            m_keepTextOutside = keepTextOutside;
            m_segmentLengthDimensionsOffset = segmentLengthDimensionsOffset;
            m_barRepresentedAsRibbon = barRepresentedAsRibbon;
            m_refLinesGStyleId = refLinesGStyleId;
        }
    }

    /// <summary>
    /// Mutable record describing one annotated piece of the bar. Its text, placement, direction
    /// vectors and source curve are filled in after construction.
    /// </summary>
    private class SegmentInfo
    {
        public SegmentType type;
        public string content = "";
        public string alternateContent = "";
        public XYZ position = new XYZ();
        /// <summary>
        /// `segmentNumber` starts at -100 and `curveIdx` at -1 until a caller assigns real values.
        /// </summary>
        public int segmentNumber = -100;
        public XYZ baseDirection = new XYZ();
        public XYZ upDirection = new XYZ();
        public Curve curve;
        public int curveIdx = -1;
        public double additinalOffset = 0.0;

        public bool hookOverlappedWithSegment = false;

        /// <summary>
        /// Stays null unless it is assigned.
        /// </summary>
        public IList<OrthogonalConstraintInfo> orthogonalConstraintInfos;
    }

    private struct OrthogonalConstraintInfo
    {
        public XYZ direction;
        public string parameterNameOrValue;
        public string alternateParameterValue;
        public RebarShapeSegmentEndReferenceType startRefType;
        public RebarShapeSegmentEndReferenceType endRefType;
    }

    /// <summary>
    /// Explicit values keep each kind stable if it is stored or compared as an int.
    /// </summary>
    private enum SegmentType
    {
        hookAtStart = 0,
        hookAtEnd = 1,
        multiplanarConnector = 2,
        multiplanarStart = 3,
        multiplanarEnd = 4,
        segment = 5,
        arc = 6,
        segmentOtherMultiplanar = 7,
        arcOtherMultiplanar = 8,
        fakeSegment = 9,
        fakeSegmentOtherMultiplanar = 10,
        lappedCircleOverlap = 11,
        customFillet = 12,
        customFilletOtherMultiplanar = 13,
        fillet = 14
    }

    ///<summary>
    ///Computes the point on the infinite reference arc where the cross section dimension ends at the given end of the reference arc.
    ///</summary>
    ///<param name="refArc">The reference arc</param>
    ///<param name="infiniteRefArc">The infinite arc passing through the reference arc</param>
    ///<param name="hasHookAtStart">Tells if the shape has hook at start</param>
    ///<param name="hasHookAtEnd">Tells if the shape has hook at end</param>
    ///<param name="iEnd">The end of the reference arc (0 or 1)</param>
    ///<returns>The end point of the reference arc when there is no hook at that end, otherwise the projected point</returns>
    private XYZ computeDimPointAtArcEnd(Arc refArc, Arc infiniteRefArc, bool hasHookAtStart, bool hasHookAtEnd, int iEnd)
    {
        // Default result. It is returned unchanged when that end has no hook or when no
        // intersection is found.
        XYZ endPoint = refArc.GetEndPoint(iEnd);
        bool hasHook = iEnd == 0 ? hasHookAtStart : hasHookAtEnd;
        if (!hasHook)
            return endPoint;
        // The hook arc is the curve right after the first leg or right before the last one.
        Arc hookArc = m_curves[iEnd == 0 ? 1 : m_curves.Count - 2] as Arc;
        // Parallel normals mean the hook lies in the reference arc's plane. Otherwise control
        // skips to the projection approach below.
        if (MathUtils.IsParallelTo(refArc.Normal, hookArc.Normal))
        {
            Line dimArcCenterLine = null;
            // Measures how far the hook's sweep is from a half turn. A 135° hook (3π/4) gives π/4,
            // so it takes the tangent branch. A 30° hook (π/6) gives 5π/6 and uses the midpoint
            // branch.
            double sweepDeviation = Math.Abs(Math.PI - (hookArc.GetEndParameter(1) - hookArc.GetEndParameter(0)));
            if (MathUtils.isLessOrAlmostEqualThan(sweepDeviation, Math.PI / 2.0))
            {
                double distanceBetweenCenters = refArc.Center.DistanceTo(hookArc.Center);
                // A tangent from the reference centre to the hook circle exists only when the
                // centres are at least one hook radius apart. Otherwise the guide line stays null
                // and the projection approach below is used.
                if (MathUtils.isGreaterThanOrAlmostEqual(distanceBetweenCenters, hookArc.Radius))
                {
                    // sin(angle) = r/d. For example, r = 1 and d = 2 give 30°. Rotating the hook
                    // centre by ±angle about the reference centre gives a point along each of the
                    // two tangent directions.
                    double angle = Math.Asin(hookArc.Radius / distanceBetweenCenters);
                    Transform rotTrf1 = Transform.CreateRotationAtPoint(refArc.Normal, angle, refArc.Center);
                    Transform rotTrf2 = Transform.CreateRotationAtPoint(refArc.Normal, -angle, refArc.Center);
                    XYZ tangentPoint = rotTrf1.OfPoint(hookArc.Center);
                    XYZ otherTangentPoint = rotTrf2.OfPoint(hookArc.Center);
                    // The first candidate is tested by drawing a segment from its projection on
                    // the full circle to the hook centre. If that segment crosses the hook arc,
                    // the other tangent is used.
                    XYZ basePointOnArc = infiniteRefArc.Project(tangentPoint).XYZPoint;
                    // The point is passed by ref and may be moved before `Line.CreateBound`, which
                    // rejects lines shorter than Revit's short-curve tolerance.
                    adjustPointToBeOutsideOfShortCurveTolerance(hookArc.Center, ref basePointOnArc);
                    Line edgeLine = Line.CreateBound(basePointOnArc, hookArc.Center);
                    CurveIntersectResult edgeIntersection = edgeLine.Intersect(hookArc, CurveIntersectResultOption.Simple);
                    if (edgeIntersection != null && edgeIntersection.Result == SetComparisonResult.Overlap)
                        tangentPoint = otherTangentPoint;
                    dimArcCenterLine = Line.CreateUnbound(refArc.Center, (tangentPoint - refArc.Center).Normalize());
                }
            }
            else
            {
                // The hook's normalized midpoint and its projection on the circle give a line
                // along the radius through that midpoint.
                XYZ pointSimplified = hookArc.Evaluate(0.5, true);
                XYZ point = infiniteRefArc.Project(pointSimplified).XYZPoint;
                dimArcCenterLine = Line.CreateUnbound(pointSimplified, (point - pointSimplified).Normalize());
            }
            if ((GeometryObject) dimArcCenterLine != (GeometryObject) null)
            {
                // The unbound line usually hits the full circle twice. The hit nearest the arc's
                // real end wins.
                double nearestDistance = double.MaxValue;
                CurveIntersectResult results = dimArcCenterLine.Intersect(infiniteRefArc, CurveIntersectResultOption.Detailed);
                if (results != null && results.Result == SetComparisonResult.Overlap)
                {
                    foreach (CurveOverlapPoint overlapPoint in results.GetOverlaps())
                    {
                        XYZ hitPoint = overlapPoint.Point;
                        if (hitPoint.DistanceTo(refArc.GetEndPoint(iEnd)) < nearestDistance)
                        {
                            endPoint = hitPoint;
                            nearestDistance = hitPoint.DistanceTo(refArc.GetEndPoint(iEnd));
                        }
                    }
                }
                // Returns here even without a hit, so the projection approach is not tried for
                // coplanar hooks that produced a guide line.
                return endPoint;
            }
        }
        // Projection approach: the end leg is flattened onto the reference arc's plane and
        // extended as an unbound line.
        Plane plane = Plane.CreateByNormalAndOrigin(refArc.Normal, refArc.Center);
        Line endLine = m_curves[iEnd == 0 ? 0 : m_curves.Count - 1] as Line;
        XYZ origin = MathUtils.ProjectPoint(plane, endLine.GetEndPoint(0));
        XYZ end = MathUtils.ProjectPoint(plane, endLine.GetEndPoint(1));
        XYZ direction = (end - origin).Normalize();
        // A leg perpendicular to that plane projects to a single point. In that case the hook's
        // chord is used instead, and if that is also degenerate the arc endpoint is returned.
        if (direction.IsZeroLength())
        {
            origin = MathUtils.ProjectPoint(plane, hookArc.GetEndPoint(iEnd));
            end = MathUtils.ProjectPoint(plane, hookArc.GetEndPoint(1 - iEnd));
            direction = (end - origin).Normalize();
            if (direction.IsZeroLength())
                return endPoint;
        }
        Line line = Line.CreateUnbound(origin, direction);
        // Same curve as `hookArc`, taken again from `m_curves`.
        Arc arc = m_curves[iEnd == 0 ? 1 : m_curves.Count - 2] as Arc;
        XYZ startTangent = arc.ComputeDerivatives(0.0, true).BasisX.Normalize();
        XYZ endTangent = arc.ComputeDerivatives(1.0, true).BasisX.Normalize();
        // Opposite start and end tangents (dot product −1) mean a 180° hook. The line then follows
        // the hook's tangent at its midpoint instead of the leg.
        if (MathUtils.AlmostEqual(startTangent.DotProduct(endTangent), -1.0))
        {
            Transform midDerivatives = arc.ComputeDerivatives(0.5, true);
            line = Line.CreateUnbound(midDerivatives.Origin, midDerivatives.BasisX);
        }
        // As in the coplanar case, the intersection closest to the arc's real endpoint is chosen.
        double minDistance = double.MaxValue;
        CurveIntersectResult results1 = line.Intersect(infiniteRefArc, CurveIntersectResultOption.Detailed);
        if (results1 != null && results1.Result == SetComparisonResult.Overlap)
        {
            foreach (CurveOverlapPoint overlapPoint in results1.GetOverlaps())
            {
                XYZ candidate = overlapPoint.Point;
                if (candidate.DistanceTo(refArc.GetEndPoint(iEnd)) < minDistance)
                {
                    endPoint = candidate;
                    minDistance = candidate.DistanceTo(refArc.GetEndPoint(iEnd));
                }
            }
        }
        return endPoint;
    }
}
