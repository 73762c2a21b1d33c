using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for extensible storage data, which contains the values by key, the graph directions and the lengths of loads and reactions.
    /// </summary>
    class ESData
    {
        /// <summary>
        /// Values grouped under an integer key, plus the lengths of the loads and reactions lists.
        /// </summary>
        public Dictionary<int, List<double>> data = new Dictionary<int, List<double>>();
        public XYZ directionX = XYZ.BasisX;
        /// <summary>
        /// A zero Z direction marks "not set"; SurfaceGraphParameters swaps such a zero for the
        /// global Z axis.
        /// </summary>
        public XYZ directionZ = XYZ.Zero;
        public List<int> loadsLengths = new List<int>();
        public List<int> reacsLengths = new List<int>();
    }
}
