using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Loads and reactions at a node of a line of a surface.
    /// </summary>
    public class SurfaceLineNodeResults
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double? LoadX { get; set; }
        public double? LoadY { get; set; }
        public double? LoadZ { get; set; }
        public double? ReactionX { get; set; }
        public double? ReactionY { get; set; }
        public double? ReactionZ { get; set; }
    }
}
