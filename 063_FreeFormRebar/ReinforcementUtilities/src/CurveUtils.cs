using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Reinforcement.Utilities
{
    /// <summary>
    /// Points, tangents and lengths along curves and chains of curves (a bar's curves).
    /// </summary>
    public static class CurveUtils
    {
        /// <summary>Points along the curve: a line's two ends, else 16 equal steps.</summary>
        public static List<XYZ> ExtractSamplePoints(Curve curve)
        {
            return curve.Tessellate().ToList();
        }

        /// <summary>The curves of all the face's edge loops, moved by the transform.</summary>
        public static List<Curve> GetAllCurvesFromFace(Face face, Transform transform)
        {
            return face.EdgeLoops.SelectMany(loop => loop).Select(edge => edge.AsCurve().CreateTransformed(transform)).ToList();
        }

        public static List<XYZ> GetEndPointsFromCurves(IList<Curve> curves)
        {
            return curves.SelectMany(c => c.getCurveEnds()).ToList();
        }

        public static List<XYZ> getCurveEnds(this Curve curve)
        {
            return new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) };
        }

        /// <summary>The same curve, whichever way it runs: the same ends and the same middle.</summary>
        public static bool IsTheSameAs(Curve first, Curve second)
        {
            bool sameEnds = first.GetEndPoint(0).IsAlmostEqualTo(second.GetEndPoint(0), DoubleUtils.drawTolerance) && first.GetEndPoint(1).IsAlmostEqualTo(second.GetEndPoint(1), DoubleUtils.drawTolerance)
                || first.GetEndPoint(0).IsAlmostEqualTo(second.GetEndPoint(1), DoubleUtils.drawTolerance) && first.GetEndPoint(1).IsAlmostEqualTo(second.GetEndPoint(0), DoubleUtils.drawTolerance);
            return sameEnds && first.Evaluate(0.5, true).IsAlmostEqualTo(second.Evaluate(0.5, true), DoubleUtils.drawTolerance);
        }

        public static bool IsCurveInList(this Curve curve, IList<Curve> curves)
        {
            return curves.Any(c => IsTheSameAs(curve, c));
        }

        public static bool IsPointOnCurve(this XYZ point, Curve curve)
        {
            return curve.Distance(point) <= DoubleUtils.drawTolerance;
        }

        /// <summary>The given number of points spread evenly inside the curve, with its two ends when asked.</summary>
        public static List<XYZ> getExtraPointsOnCurve(this Curve curve, int count, bool includeEnds)
        {
            List<XYZ> points = new List<XYZ>();
            if (includeEnds) points.Add(curve.GetEndPoint(0));
            for (int i = 1; i <= count; i++) points.Add(curve.Evaluate((double)i / (count + 1), true));
            if (includeEnds) points.Add(curve.GetEndPoint(1));
            return points;
        }

        /// <summary>The unit tangent at the normalized parameter.</summary>
        public static XYZ getCurveTangent(Curve curve, double normalizedParameter)
        {
            return curve.ComputeDerivatives(normalizedParameter, true).BasisX.Normalize();
        }

        /// <summary>The unit tangent and the unit normal (zero for a straight curve) where the point falls on the curve.</summary>
        public static void getCurveTangentAtPoint(Curve curve, XYZ point, out XYZ tangent, out XYZ normal)
        {
            Transform derivatives = curve.ComputeDerivatives(curve.Project(point).Parameter, false);
            tangent = derivatives.BasisX.Normalize();
            normal = derivatives.BasisY.IsZeroLength() ? XYZ.Zero : derivatives.BasisY.Normalize();
        }

        /// <summary>The length from the curve's start to the parameter (a raw parameter when asked, else a normalized one).</summary>
        public static double getDistanceAlongCurveAtParameter(Curve curve, double parameter, bool isRawParameter)
        {
            return curve.Length * (isRawParameter ? curve.ComputeNormalizedParameter(parameter) : parameter);
        }

        /// <summary>
        /// The length along the bar from its start (end 0) or its end (end 1) to the point, which
        /// lies on the curve with the index (or on its straight extension beyond the bar's end).
        /// </summary>
        public static double distanceAlongSuccesiveCurvesBetweenPoints(IList<Curve> bar, XYZ point, int curveIndex, int iEnd)
        {
            if (curveIndex < 0) curveIndex = iEnd == 0 ? 0 : bar.Count - 1;
            Curve curve = bar[curveIndex];
            double fromStart;
            Line line = curve as Line;
            if (line != null) fromStart = (point - line.GetEndPoint(0)).DotProduct(line.Direction);
            else fromStart = getDistanceAlongCurveAtParameter(curve, curve.Project(point).Parameter, true);
            if (iEnd == 0) return bar.Take(curveIndex).Sum(c => c.Length) + fromStart;
            return bar.Skip(curveIndex + 1).Sum(c => c.Length) + curve.Length - fromStart;
        }

        /// <summary>
        /// The bar with every bend tighter than the bending radius taken out: the arc is dropped and
        /// the straight curves on either side are run on to where they meet, so the bar is bent again
        /// at the right radius.
        /// </summary>
        public static IList<Curve> ProcessBarForValidFillets(IList<Curve> bar, double bendingRadius)
        {
            List<Curve> result = bar.ToList();
            for (int i = 1; i + 1 < result.Count; i++)
            {
                Arc arc = result[i] as Arc;
                Line before = result[i - 1] as Line, after = result[i + 1] as Line;
                if (arc == null || before == null || after == null || !DoubleUtils.IsLessThan(arc.Radius, bendingRadius))
                    continue;
                XYZ cross = before.Direction.CrossProduct(after.Direction);
                if (cross.IsZeroLength())
                    continue;
                XYZ p = before.GetEndPoint(0), q = after.GetEndPoint(0);
                XYZ corner = p + before.Direction * ((q - p).CrossProduct(after.Direction).DotProduct(cross) / cross.DotProduct(cross));
                result[i - 1] = Line.CreateBound(before.GetEndPoint(0), corner);
                result[i + 1] = Line.CreateBound(corner, after.GetEndPoint(1));
                result.RemoveAt(i);
                i--;
            }
            return result;
        }
    }
}
