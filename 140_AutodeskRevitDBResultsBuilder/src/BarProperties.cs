using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Section properties of a bar element, given with its results.
    /// </summary>
    public class BarProperties
    {
        public double Area { get; set; }
        public double Iy { get; set; }
        public double Iz { get; set; }
        public double Ix { get; set; }
    }
}
