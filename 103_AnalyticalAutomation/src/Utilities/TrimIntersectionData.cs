/*
 * Holds the result of a trim intersection test; the defaults are no intersection, a distance of
 * double.MaxValue and no point, so any real distance compares smaller.
 */
using Autodesk.DesignScript.Geometry;

namespace AnalyticalAutomation.Utilities
{
    internal class TrimIntersectionData
    {
        public TrimIntersectionData(double distance = double.MaxValue, bool isIntersecting = false, Point point = null)
        {
            Distance = distance;
            IsIntersecting = isIntersecting;
            Point = point;
        }

        public double Distance { get; set; }
        public bool IsIntersecting { get; set; }
        public Point? Point { get; set; }
    }
}
