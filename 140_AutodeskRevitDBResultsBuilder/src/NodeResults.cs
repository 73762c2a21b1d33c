using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Vector results at a node; a vector is stored only when one of its components is given.
    /// </summary>
    public class NodeResults
    {
        public double? Fx { get; set; }
        public double? Fy { get; set; }
        public double? Fz { get; set; }
        public double? Mx { get; set; }
        public double? My { get; set; }
        public double? Mz { get; set; }
        public double? Ux { get; set; }
        public double? Uy { get; set; }
        public double? Uz { get; set; }
        public double? Rx { get; set; }
        public double? Ry { get; set; }
        public double? Rz { get; set; }
    }
}
