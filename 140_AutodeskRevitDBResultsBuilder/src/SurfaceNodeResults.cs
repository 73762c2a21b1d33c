/*
 * Holds one point of a surface, placed by X, Y and Z, with the reaction forces and moments and the
 * load components found there. Each result component is a nullable double, so a point can carry
 * only some of them while the rest stay null.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Reactions and loads at a point of a surface.
    /// </summary>
    public class SurfaceNodeResults
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double? ReactionFx { get; set; }
        public double? ReactionFy { get; set; }
        public double? ReactionFz { get; set; }
        public double? ReactionMx { get; set; }
        public double? ReactionMy { get; set; }
        public double? ReactionMz { get; set; }
        public double? LoadX { get; set; }
        public double? LoadY { get; set; }
        public double? LoadZ { get; set; }
    }
}
