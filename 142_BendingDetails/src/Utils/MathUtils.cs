using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BendingDetails
{
    /// <summary>
    /// The comparison and outline helpers the unfold and offset algorithms use; the rest comes from
    /// the reinforcement utilities' MathUtils.
    /// </summary>
    internal static class MathUtils
    {
        public static bool isLessOrAlmostEqualThan(double value1, double value2)
        {
            return value1 < value2 || MathComparisonUtils.IsAlmostEqual(value1, value2);
        }

        public static bool isGreaterThanOrAlmostEqual(double value1, double value2)
        {
            return value1 > value2 || MathComparisonUtils.IsAlmostEqual(value1, value2);
        }

        /// <summary>1 when the vectors point the same way, -1 when opposite, 0 when not parallel.</summary>
        public static int IsParallelApproxTo(XYZ vector1, XYZ vector2)
        {
            if (!ReinforcementUtilities.MathUtils.IsParallelTo(vector1, vector2))
                return 0;
            return vector1.DotProduct(vector2) > 0 ? 1 : -1;
        }

        public static Curve TransformCurve(Curve curve, Transform transform)
        {
            return ReinforcementUtilities.MathUtils.TransformCurve(curve, transform);
        }

        /// <summary>The axis-aligned box around the curves; an arc counts with its extreme points.</summary>
        public static Outline GetCurvesOutline(IList<Curve> curves)
        {
            var points = new List<XYZ>();
            foreach (Curve curve in curves)
            {
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
                if (curve is Arc arc)
                {
                    double start = arc.GetEndParameter(0), end = arc.GetEndParameter(1);
                    double[][] axes = { new[] { arc.XDirection.X, arc.YDirection.X }, new[] { arc.XDirection.Y, arc.YDirection.Y }, new[] { arc.XDirection.Z, arc.YDirection.Z } };
                    foreach (double[] axis in axes)
                    {
                        for (double angle = Math.Atan2(axis[1], axis[0]) - 4 * Math.PI; angle <= end; angle += Math.PI)
                        {
                            if (angle >= start)
                                points.Add(arc.Evaluate(angle, false));
                        }
                    }
                }
            }
            var min = new XYZ(double.MaxValue, double.MaxValue, double.MaxValue);
            var max = new XYZ(double.MinValue, double.MinValue, double.MinValue);
            foreach (XYZ p in points)
            {
                min = new XYZ(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                max = new XYZ(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
            }
            return new Outline(min, max);
        }
    }
}
