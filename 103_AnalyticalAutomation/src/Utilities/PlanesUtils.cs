/*
 * Comparers for points: one orders Revit XYZ points along a direction, and the other treats
 * DesignScript points as equal when they are almost equal.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Revit.GeometryConversion;
using Autodesk.DesignScript.Geometry;

using Point = Autodesk.DesignScript.Geometry.Point;

namespace AnalyticalAutomation.Utilities
{
    internal class SortPointsByDir : IComparer<XYZ>
    {
        private XYZ _sortDir = XYZ.Zero;

        public SortPointsByDir(XYZ sortDirection)
        {
            _sortDir = sortDirection;
        }
        public int Compare(XYZ? x, XYZ? y)
        {
            // Order follows the sign of (x − y)·dir; e.g. dir (1,0,0), x (2,5,0), y (3,0,0) gives
            // −1, so x sorts first.
            var val = x.Subtract(y).DotProduct(_sortDir);

            if (val > 0) return 1;
            else if (val < 0) return -1;
            return 0;
        }
    }

    internal class PointEqualityComparer : IEqualityComparer<Point>
    {
        public bool Equals(Point? x, Point? y)
        {
            return x.IsAlmostEqualTo(y);
        }

        public int GetHashCode(Point obj)
        {
            // A constant hash puts every point in one bucket, so hashed lookups always fall back
            // to the tolerant Equals.
            return 0;
        }
    }
}
