using Autodesk.Revit.DB;
using System;

namespace ReinforcementUtilities
{
    public static class MathUtils
    {
        //--------------------------------------------------------------
        public static bool IsAlmostEqual(this double value1, double value2)
        {
            return MathComparisonUtils.IsAlmostEqual(value1, value2);
        }
        //--------------------------------------------------------------
        public static XYZ ProjectPoint(Plane plane, XYZ point)
        {
            // Normalizing lets plane.Normal have any length. On the plane z=0, the point (1,2,5)
            // projects to (1,2,0).
            XYZ normal = plane.Normal.Normalize();
            return point - normal * (point - plane.Origin).DotProduct(normal);
        }
        //--------------------------------------------------------------
        public static bool AlmostEqual(double value1, double value2)
        {
            return MathComparisonUtils.IsAlmostEqual(value1, value2);
        }
        //--------------------------------------------------------------
        public static bool isStrictlyGreatherThan(double value1, double value2)
        {
            return MathComparisonUtils.IsGreaterThan(value1, value2);
        }
        //--------------------------------------------------------------
        // 1 when the vectors point the same way, -1 when opposite, 0 when not parallel.
        public static int IsParallelApproxTo(XYZ vector1, XYZ vector2)
        {
            if (!IsParallelTo(vector1, vector2))
                return 0;
            // Parallelism is settled first, so the dot product only decides the sign. Nearly
            // opposite vectors give -1.
            return vector1.DotProduct(vector2) > 0 ? 1 : -1;
        }
        //--------------------------------------------------------------
        // The transform that takes the first coordinate system onto the second.
        public static Transform findTransformTo(Transform from, Transform to)
        {
            // from.Inverse is applied first and then to, so a point expressed in from's frame ends
            // up in to's frame.
            return to.Multiply(from.Inverse);
        }
        //--------------------------------------------------------------
        // The vector's part in the plane with the normal (the plane's origin plays no part for a vector).
        public static XYZ projectVectorOnPlane(XYZ vector, XYZ planeNormal, XYZ planeOrigin)
        {
            // Normalized so the whole normal component is removed whatever the normal's length:
            // (1,1,1) with normal (0,0,2) gives (1,1,0).
            XYZ normal = planeNormal.Normalize();
            return vector - normal * vector.DotProduct(normal);
        }
        //--------------------------------------------------------------
        public static bool isStrictlyLessThan(double value1, double value2)
        {
            return MathComparisonUtils.IsLessThan(value1, value2);
        }
        //--------------------------------------------------------------
        public static XYZ IntersectWithLine(Plane plane, Line line)
        {
            double along = line.Direction.DotProduct(plane.Normal);
            // A direction nearly perpendicular to the normal means the line runs parallel to the
            // plane, with no single crossing point.
            if (MathComparisonUtils.IsAlmostZero(along))
                return null;
            // Parameter t = ((planeOrigin - lineOrigin)·n) / (direction·n). The length of n
            // cancels in the ratio, so the normal is not normalized here.
            return line.Origin + line.Direction * ((plane.Origin - line.Origin).DotProduct(plane.Normal) / along);
        }
        //--------------------------------------------------------------
        public static Curve TransformCurve(Curve curve, Transform transform)
        {
            // An identity transform returns the same curve instance, not a transformed copy.
            return transform.IsIdentity ? curve : curve.CreateTransformed(transform);
        }
        //--------------------------------------------------------------
        public static bool IsParallelTo(XYZ vector1, XYZ vector2)
        {
            // Normalizing first makes the tolerance apply to the sine of the angle, not to the
            // vectors' lengths.
            return MathComparisonUtils.IsAlmostZero(vector1.Normalize().CrossProduct(vector2.Normalize()).GetLength());
        }
        //--------------------------------------------------------------
        public static bool IsOrthogonalTo(XYZ vector1, XYZ vector2, bool unitVectors)
        {
            // With unitVectors true, the inputs are assumed to be unit length and the raw dot
            // product is compared with the tolerance.
            double dot = unitVectors ? vector1.DotProduct(vector2) : vector1.Normalize().DotProduct(vector2.Normalize());
            return MathComparisonUtils.IsAlmostZero(dot);
        }
        //--------------------------------------------------------------
        public static bool isLessOrAlmostEqualThan(double value1, double value2)
        {
            return value1 < value2 || MathComparisonUtils.IsAlmostEqual(value1, value2);
        }
        //--------------------------------------------------------------
        public static bool isGreaterThanOrAlmostEqual(double value1, double value2)
        {
            return value1 > value2 || MathComparisonUtils.IsAlmostEqual(value1, value2);
        }
        //--------------------------------------------------------------
        // The axis-aligned box around the curves; an arc counts with its extreme points.
        public static Outline GetCurvesOutline(System.Collections.Generic.IList<Curve> curves)
        {
            var points = new System.Collections.Generic.List<XYZ>();
            foreach (Curve curve in curves)
            {
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
                if (curve is Arc arc)
                {
                    double start = arc.GetEndParameter(0), end = arc.GetEndParameter(1);
                    // Each row holds one world axis's components of XDirection and YDirection.
                    // Along that axis the arc is extreme where tan(angle) = b/a, treating the raw
                    // parameter as the angle.
                    double[][] axes = { new[] { arc.XDirection.X, arc.YDirection.X }, new[] { arc.XDirection.Y, arc.YDirection.Y }, new[] { arc.XDirection.Z, arc.YDirection.Z } };
                    foreach (double[] axis in axes)
                    {
                        // Starting 4π below atan2 reaches start parameters down to -3π. Every π
                        // after that is the next extreme, kept only within [start, end].
                        for (double angle = Math.Atan2(axis[1], axis[0]) - 4 * Math.PI; angle <= end; angle += Math.PI)
                        {
                            if (angle >= start)
                                points.Add(arc.Evaluate(angle, false));
                        }
                    }
                }
            }
            // With no curves, min stays at double.MaxValue and max at double.MinValue.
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
