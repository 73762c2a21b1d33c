// Stand-in for the CAD host's data-model API: FieldValues, the values (and vectors) of an analysis primitive, one per domain point.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class FieldValues
    {
        public FieldValues(IList<ValueAtPoint> values) { Values = new List<ValueAtPoint>(values); }

        public FieldValues(IList<VectorAtPoint> vectors) { Vectors = new List<VectorAtPoint>(vectors); }

        public FieldValues(IList<ValueAtPoint> values, IList<VectorAtPoint> vectors) : this(values) { Vectors = new List<VectorAtPoint>(vectors); }

        /// <summary>Values drawn along one direction (a diagram's plane).</summary>
        public FieldValues(IList<ValueAtPoint> values, XYZ direction) : this(values) { Direction = direction; }

        public XYZ Direction { get; }

        public IList<ValueAtPoint> Values { get; } = new List<ValueAtPoint>();

        public IList<VectorAtPoint> Vectors { get; } = new List<VectorAtPoint>();

        public int Count => System.Math.Max(Values.Count, Vectors.Count);
    }
}
