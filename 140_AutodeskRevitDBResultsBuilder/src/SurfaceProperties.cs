using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Section properties of a surface element, given with its results.
    /// </summary>
    public class SurfaceProperties
    {
        public double Thickness { get; set; }
    }
}
