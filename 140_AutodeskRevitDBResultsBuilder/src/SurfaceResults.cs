using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Results at the points of a surface, with the local axes they are given in (zero axes: the element's own).
    /// </summary>
    public class SurfaceResults
    {
        public XYZ DirectionX { get; set; }
        public XYZ DirectionZ { get; set; }

        public IList<SurfacePointResults> Values { get; set; } = new List<SurfacePointResults>();
    }
}
