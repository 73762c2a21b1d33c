/*
 * Holds one point of a surface, placed by X, Y and Z, with the values of its result components.
 * Every component is a nullable double, so a point may carry any subset and leave the others null.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Results at a point of a surface.
    /// </summary>
    public class SurfacePointResults
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        /// <summary>
        /// Nothing in this class derives one component from another; each value is stored exactly
        /// as it is set.
        /// </summary>
        public double? Fxx { get; set; }
        public double? Fyy { get; set; }
        public double? Fxy { get; set; }
        public double? Mxx { get; set; }
        public double? Myy { get; set; }
        public double? Mxy { get; set; }
        public double? Qxx { get; set; }
        public double? Qyy { get; set; }
        public double? Sxx { get; set; }
        public double? Syy { get; set; }
        public double? Sxy { get; set; }
        public double? Txx { get; set; }
        public double? Tyy { get; set; }
        /// <summary>
        /// These six follow the same rule as the components above: null stands for no value given.
        /// </summary>
        public double? UX { get; set; }
        public double? UY { get; set; }
        public double? UZ { get; set; }
        public double? RX { get; set; }
        public double? RY { get; set; }
        public double? RZ { get; set; }
    }
}
