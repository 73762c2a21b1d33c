// Stand-in for the CAD host's data-model API: CurveArray, a list of curves.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArray : APIObject, IEnumerable<Curve>
    {
        private readonly List<Curve> m_curves = new List<Curve>();

        public int Size => m_curves.Count;

        public bool IsEmpty => m_curves.Count == 0;

        public void Append(Curve curve) => m_curves.Add(curve);

        public Curve get_Item(int index) => m_curves[index];

        public IEnumerator<Curve> GetEnumerator() => m_curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
