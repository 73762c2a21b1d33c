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
            return vector1.DotProduct(vector2) > 0 ? 1 : -1;
        }
        //--------------------------------------------------------------
        // The transform that takes the first coordinate system onto the second.
        public static Transform findTransformTo(Transform from, Transform to)
        {
            return to.Multiply(from.Inverse);
        }
        //--------------------------------------------------------------
        // The vector's part in the plane with the normal (the plane's origin plays no part for a vector).
        public static XYZ projectVectorOnPlane(XYZ vector, XYZ planeNormal, XYZ planeOrigin)
        {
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
            if (MathComparisonUtils.IsAlmostZero(along))
                return null;
            return line.Origin + line.Direction * ((plane.Origin - line.Origin).DotProduct(plane.Normal) / along);
        }
        //--------------------------------------------------------------
        public static Curve TransformCurve(Curve curve, Transform transform)
        {
            return transform.IsIdentity ? curve : curve.CreateTransformed(transform);
        }
        //--------------------------------------------------------------
        public static bool IsParallelTo(XYZ vector1, XYZ vector2)
        {
            return MathComparisonUtils.IsAlmostZero(vector1.Normalize().CrossProduct(vector2.Normalize()).GetLength());
        }
        //--------------------------------------------------------------
        public static bool IsOrthogonalTo(XYZ vector1, XYZ vector2, bool unitVectors)
        {
            double dot = unitVectors ? vector1.DotProduct(vector2) : vector1.Normalize().DotProduct(vector2.Normalize());
            return MathComparisonUtils.IsAlmostZero(dot);
        }
    }
}
