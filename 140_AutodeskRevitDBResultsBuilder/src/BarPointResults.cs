/*
 * Holds one position X along a bar and twenty-three nullable result values, covering forces,
 * moments, displacements, stresses, a reduction coefficient, loads and reactions. A point can
 * therefore carry only some of them, and unset ones stay null. X is a plain double and reads 0
 * when never assigned.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Results at a point along a bar.
    /// </summary>
    public class BarPointResults
    {
        public double X { get; set; }
        public double? Fx { get; set; }
        public double? Fy { get; set; }
        public double? Fz { get; set; }
        public double? Mx { get; set; }
        public double? My { get; set; }
        public double? Mz { get; set; }
        public double? Ux { get; set; }
        public double? Uy { get; set; }
        public double? Uz { get; set; }
        public double? Smax { get; set; }
        public double? Smin { get; set; }
        public double? SmaxMy { get; set; }
        public double? SmaxMz { get; set; }
        public double? SminMy { get; set; }
        public double? SminMz { get; set; }
        public double? SFx { get; set; }
        public double? ReductionCoefficient { get; set; }
        public double? LoadX { get; set; }
        public double? LoadY { get; set; }
        public double? LoadZ { get; set; }
        public double? ReactionX { get; set; }
        public double? ReactionY { get; set; }
        public double? ReactionZ { get; set; }
    }
}
