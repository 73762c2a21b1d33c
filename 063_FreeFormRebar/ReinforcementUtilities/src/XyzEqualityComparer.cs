using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Reinforcement.Utilities
{
    /// <summary>
    /// Points are the same when they are closer than the drawing tolerance.
    /// </summary>
    public class XyzEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ a, XYZ b)
        {
            if (a == null || b == null) return a == b;
            return a.IsAlmostEqualTo(b, DoubleUtils.drawTolerance);
        }

        /// <summary>Near points must share a hash, and any rounding would split some: all points share one.</summary>
        public int GetHashCode(XYZ point)
        {
            return 0;
        }
    }
}
