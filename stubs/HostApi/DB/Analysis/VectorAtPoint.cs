// Stand-in for the CAD host's data-model API: VectorAtPoint, the measurement vectors at one domain point.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class VectorAtPoint
    {
        public VectorAtPoint(IList<XYZ> vectors) { Vectors = new List<XYZ>(vectors); }

        public IList<XYZ> Vectors { get; }
    }
}
