using System.Collections.Generic;
using System.Runtime;

using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;

namespace AnalyticalAutomation.Utilities
{
    /// <summary>
    /// Results of the plane intersections
    /// </summary>
    internal class PlaneIntersectionResults
    {
        /// <summary>
        /// Map of planes by their Ids
        /// </summary>
        public Dictionary<int, List<PlaneIntersection>> Planes { get; set; } = new Dictionary<int, List<PlaneIntersection>>();

        /// <summary>
        /// Map of points by point Ids
        /// </summary>
        public Dictionary<int, Autodesk.Revit.DB.XYZ> Points { get; set; } = new Dictionary<int, Autodesk.Revit.DB.XYZ>();
    }
}
