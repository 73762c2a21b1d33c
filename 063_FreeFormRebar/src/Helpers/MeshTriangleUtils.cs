/*
 * Rejects pairs of mesh triangles that cannot meet by comparing their coordinate ranges axis by
 * axis, with a tolerance. It also turns a bounded Line into a FreeFormCurve through the line's two
 * end points.
 */
using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// Quick tests on mesh triangles before they are intersected.
    /// </summary>
    public static class MeshTriangleUtils
    {
        /// <summary>Two triangles can meet only where their boxes overlap.</summary>
        public static bool CanIntersectTriangle(MeshTriangle first, MeshTriangle second)
        {
            double tolerance = DoubleUtils.GetIntersectionEpsilon();
            for (int axis = 0; axis < 3; axis++)
            {
                double min1 = double.MaxValue, max1 = double.MinValue, min2 = double.MaxValue, max2 = double.MinValue;
                for (int i = 0; i < 3; i++)
                {
                    double a = Coordinate(first.get_Vertex(i), axis), b = Coordinate(second.get_Vertex(i), axis);
                    min1 = System.Math.Min(min1, a); max1 = System.Math.Max(max1, a);
                    min2 = System.Math.Min(min2, b); max2 = System.Math.Max(max2, b);
                }
                // Both ranges are widened by the tolerance. Triangles that touch, or are apart by
                // less than the tolerance, still pass. For example, max1 = 1.0 and min2 = 1.0 plus
                // half the tolerance is not rejected.
                if (max1 < min2 - tolerance || max2 < min1 - tolerance)
                    return false;
            }
            // Boxes that overlap on all three axes do not prove the triangles meet; an exact test
            // is still needed.
            return true;
        }

        private static double Coordinate(XYZ point, int axis)
        {
            return axis == 0 ? point.X : axis == 1 ? point.Y : point.Z;
        }

        public static FreeFormCurve GetFreeFormLine(Line line)
        {
            return FreeFormCurve.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1));
        }
    }
}
