/*
 * Holds a candidate found near a reference point. It stores the Ids of the two planes that
 * produced it, the intersection point projected onto the reference point's horizontal plane, and
 * that point's distance from the reference point. The candidate with the smallest Distance is
 * chosen.
 */
using System.Runtime;

using Autodesk.Revit.DB;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

using Color = Autodesk.Revit.DB.Color;

using ProtoGeometry = Autodesk.DesignScript.Geometry;
using Revit.GeometryConversion;

namespace AnalyticalAutomation.Utilities
{
    /// <summary>
    /// Internal structure to store plane intersections within a boundary
    /// </summary>
    internal class PlanesInt
    {
        /// <summary>
        /// Both Ids stay -1 unless the four-argument constructor sets them.
        /// </summary>
        public int Id1 { get; set; } = -1;
        public int Id2 { get; set; } = -1;
        public XYZ Point { get; set; }
        public double Distance { get; set; }

        public PlanesInt()
        {
        }
        public PlanesInt(int id1, int id2, XYZ point, double distance)
        {
            Id1 = id1;
            Id2 = id2;
            Point = point;
            Distance = distance;
        }
    }
}
