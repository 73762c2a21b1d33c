// Stand-in for the CAD host's data-model API: ValueAtPoint, the measurement values at one domain point.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class ValueAtPoint
    {
        public ValueAtPoint(IList<double> values) { Values = new List<double>(values); }

        public IList<double> Values { get; }

        /// <summary>Display flags of the point (1: label the value).</summary>
        public int Flags { get; private set; }

        public void SetFlags(int flags) => Flags = flags;
    }
}
