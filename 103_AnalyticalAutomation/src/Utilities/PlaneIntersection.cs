/*
 * Records one intersection as seen from a given plane: Id is the other plane's Id and PointId is
 * the key of the shared point in PlaneIntersectionResults.Points.
 */
using System.Runtime;

using Autodesk.Revit.DB;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

using Color = Autodesk.Revit.DB.Color;

using ProtoGeometry = Autodesk.DesignScript.Geometry;
using Revit.GeometryConversion;

using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;

namespace AnalyticalAutomation.Utilities
{
    /// <summary>
    /// A Point, where given planes intersect
    /// </summary>
    internal class PlaneIntersection
    {
        /// <summary>
        /// -1 means unset; FindClosestPlaneIntersectionsTo skips entries whose PointId is -1.
        /// </summary>
        public int Id { get; set; } = -1;
        public int PointId { get; set; } = -1;

        public PlaneIntersection()
        { }

        public PlaneIntersection(int id, int pointId) 
        { 
            Id = id;
            PointId = pointId;
        }
    }
}
