using Autodesk.Reinforcement.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FreeFormRebar
{
    /// <summary>
    /// Represents a parameterized , 2d planar surface. Defining a 2d face with parameters for free form rebar
    /// </summary>
    public class FreeFormSurface : FreeFormFace
    {
        #region Properties
        /// <summary>
        /// A plane defining this surface
        /// </summary>
        ///
        public Plane Plane
        {
            get;
            set;
        }


        /// <summary>
        /// The offset of odd numbered bars on this surface. 
        /// </summary>
        public double OddBarsOffset
        {
            get;
            set;
        }

        /// <summary>
        /// The offset of even numbered bars on this surface 
        /// </summary>
        public double EvenBarsOffset
        {
            get;
            set;
        }

        /// <summary>
        /// When bar intersects with certain curves this determines whether the offset should be from the intersection point to the bar start or from the bar end
        /// </summary>
        public bool OffsetFromIntersectionToStart
        {
            get;
            set;
        } = true;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructs a new OffSetPlane 
        /// </summary>
        /// <param name="plane">Planar definition of the face</param>
        /// <param name="offsetFromIntersectionToStart"> direction in which to add more rebar (stirrup)</param>
        /// <param name="evenBarsOffset">Offset of the even numbered bars</param>
        /// <param name="oddBarsOffset">Offset of the odd numbered bars</param>
        public FreeFormSurface(Plane plane, bool offsetFromIntersectionToStart, double evenBarsOffset, double oddBarsOffset)
        {
            Plane = plane;
            OddBarsOffset = oddBarsOffset;
            EvenBarsOffset = evenBarsOffset;
            OffsetFromIntersectionToStart = offsetFromIntersectionToStart;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a copy of this instance
        /// </summary>>
        public override FreeFormFace copy()
        {
            // The Plane reference is shared with the copy, not rebuilt.
            FreeFormSurface face = new FreeFormSurface(Plane, OffsetFromIntersectionToStart, EvenBarsOffset, OddBarsOffset);
            return face;
        }

        /// <summary>
        /// Checks if the two instances of FreeFormSurface are equal
        /// </summary>
        public override bool Equals(FreeFormFace otherFace)
        {
            FreeFormSurface offsetPlane = otherFace as FreeFormSurface;
            if (offsetPlane == null)
            {
                return false;
            }
            if (OffsetFromIntersectionToStart != offsetPlane.OffsetFromIntersectionToStart)
            {
                return false;
            }
            // Offsets are compared with tolerance, so values that differ only by rounding still
            // count as equal.
            if (!MathComparisonUtils.IsAlmostEqual(OddBarsOffset, offsetPlane.OddBarsOffset))
            {
                return false;
            }
            if (!MathComparisonUtils.IsAlmostEqual(EvenBarsOffset, offsetPlane.EvenBarsOffset))
            {
                return false;
            }
            // A missing plane on either side makes the two unequal, even when both planes are
            // missing.
            if ((object)Plane == null || (object)offsetPlane.Plane == null)
            {
                return false;
            }
            if (!Plane.Origin.IsAlmostEqualTo(offsetPlane.Plane.Origin))
            {
                return false;
            }
            if (!Plane.Normal.IsAlmostEqualTo(offsetPlane.Plane.Normal))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the offset for the given bar index
        /// </summary>
        /// <param name="barIdx">Index of bar</param>
        /// <returns>offset for the odd or even bars</returns>
        public override double getOffsetForBarIndex(int barIdx)
        {
            // 0 based index, odd or even
            if (barIdx % 2 == 0)
                return EvenBarsOffset;
            else
                return OddBarsOffset;
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Calculates the curve plane intersection, returns null if it can't find a valid intersection point (i.e. no intersection or more than one 
        /// too many intersection points)
        /// </summary>
        /// <param name="barIndex">Bar's index</param>
        /// <param name="barCurve">The curve (Bar line)</param>
        public BarIntersection GetBarIntersectionBetweeenCurvesAndPlane(int barIndex, IList<Curve> curves)
        {
            XYZ intersectionPnt = null;
            double minDist = Double.MaxValue;

            for (int i = 0; i < curves.Count; i++)
            {
                if (curves[i] != null)
                {
                    // Every point found on every non-null curve is a candidate; the one nearest
                    // the plane origin is kept, not the first one found.
                    var intersectionPnts = FreeFormCurveUtils.IntersectWithCurve(Plane, curves[i], DoubleUtils.GetTolerance(), false);
                    if (intersectionPnts != null && intersectionPnts.Count >= 1)
                    {
                        foreach (var pnt in intersectionPnts)
                        {
                            double dist = (pnt - Plane.Origin).GetLength();

                            // Strict comparison, so among points equally far from the origin
                            // within tolerance the earliest found is kept.
                            if (MathComparisonUtils.IsLessThan(dist, minDist))
                            {
                                minDist = dist;
                                intersectionPnt = pnt;
                            }
                        }
                    }
                }
            }
            // Null when no curve yields a point, including for an empty list or one holding only
            // nulls.
            if (intersectionPnt == null)
                return null;

            BarIntersection barIntersection = new BarIntersection();
            // barIndex is not used here, so the result is the same for every bar.
            barIntersection.CurveIntersection = new CurveIntersection(this, intersectionPnt, null);

            return barIntersection;
        }

        /// <summary>
        /// Calculates the curve plane intersection, returns null if it can't find a valid intersection point (i.e. no intersection or more than one 
        /// too many intersection points)
        /// </summary>
        /// <param name="barIndex">Bar's index</param>
        /// <param name="barCurve">The curve (Bar line)</param>
        /// <returns> The intersection point </returns>
        public BarIntersection GetBarIntersectionWithPlane(int barIndex, IList<Curve> curvesToIntersect, IList<Curve> barCurves)
        {
            // Only the first entry decides the path: a bound curve, or an unbound curve that is
            // not a Line, is intersected with the plane directly. Throws if curvesToIntersect is
            // empty.
            if (curvesToIntersect[0].IsBound)
            {
                return GetBarIntersectionBetweeenCurvesAndPlane(barIndex, curvesToIntersect);
            }

            Line unboundedIntersectCurve = curvesToIntersect[0] as Line;
            if (unboundedIntersectCurve == null)
            {
                return GetBarIntersectionBetweeenCurvesAndPlane(barIndex, curvesToIntersect);
            }

            Curve barFirstCurve = barCurves[0];
            Curve barLastCurve = barCurves[barCurves.Count - 1];

            //for some cases we want to ignore this intersection, thus create two unbounded curves at start and end
            XYZ normalizedStart = barFirstCurve.ComputeDerivatives(0.0, true).BasisX.Normalize() * -1.0;
            XYZ normalizedEnd = barLastCurve.ComputeDerivatives(1.0, true).BasisX.Normalize();

            //they are the same direction, we can cull
            bool doCulling = true;
            // Only when the unbound line runs the same way as the bar end tangent is the end side
            // kept; otherwise the start side is preferred.
            if (unboundedIntersectCurve.Direction.IsAlmostEqualTo(normalizedEnd))
                doCulling = false;

            // Both extensions are unbound, so each can cross the plane behind its anchor point as
            // well as ahead of it.
            Line extendStartLine = Line.CreateUnbound(barFirstCurve.GetEndPoint(0), normalizedStart);
            Line extendEndLine = Line.CreateUnbound(barLastCurve.GetEndPoint(1), normalizedEnd);

            BarIntersection startIntersection = GetBarIntersectionBetweeenCurvesAndPlane(barIndex, new List<Curve>() { extendStartLine });
            BarIntersection endIntersection = GetBarIntersectionBetweeenCurvesAndPlane(barIndex, new List<Curve>() { extendEndLine });

            // If either side misses the plane, the preferred side's result is returned as it
            // stands, which may itself be null; the other side's hit is not used as a fallback.
            if (startIntersection == null || endIntersection == null)
            {
                if (!doCulling)
                    return endIntersection;
                return startIntersection;
            }

            double startDist = (Plane.Origin - startIntersection.CurveIntersection.IntersectionPnt).GetLength();
            double endDist = (Plane.Origin - endIntersection.CurveIntersection.IntersectionPnt).GetLength();
            // With both sides hitting, the preferred side wins only if its hit is at least as
            // close to the plane origin as the other side's. A closer hit on the other side gives
            // null. For example, with start preferred, a start hit 2.0 from the origin and an end
            // hit 1.5 from it return null.
            if (doCulling)
            {
                if (MathComparisonUtils.IsLessThan(endDist, startDist))
                    return null;
                return startIntersection;
            }
            else
            {
                if (MathComparisonUtils.IsLessThan(startDist, endDist))
                    return null;
                return endIntersection;
            }
        }
        #endregion
    }
}
