// Stand-in for the CAD host's data-model API: CurveArrArray, a list of curve lists (profile loops).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArrArray : APIObject, IEnumerable<CurveArray>
    {
        private readonly List<CurveArray> m_arrays = new List<CurveArray>();

        public int Size => m_arrays.Count;

        public void Append(CurveArray curves) => m_arrays.Add(curves);

        public IEnumerator<CurveArray> GetEnumerator() => m_arrays.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
