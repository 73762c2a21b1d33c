// Stand-in for the CAD host's data-model API: CurveLoopIterator, walks a curve loop's curves from the first.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveLoopIterator
    {
        private readonly IList<Curve> m_curves;
        private int m_index = -1;

        internal CurveLoopIterator(IList<Curve> curves) => m_curves = curves;

        public bool MoveNext() => ++m_index < m_curves.Count;

        public Curve Current => m_index >= 0 && m_index < m_curves.Count ? m_curves[m_index] : null;

        public void Reset() => m_index = -1;
    }
}
