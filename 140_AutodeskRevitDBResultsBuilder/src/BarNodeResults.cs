/*
 * Holds one node's position X along a bar and nine nullable reaction and load values. Any of them
 * can be left unset, while X reads 0 when never set.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Reactions and loads at a node of a bar.
    /// </summary>
    public class BarNodeResults
    {
        public double X { get; set; }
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
