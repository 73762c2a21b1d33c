// Stand-in for the CAD host's data-model API: PhaseArray, a document's phases in order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PhaseArray : APIObject, IEnumerable
    {
        private readonly List<Phase> m_phases;

        internal PhaseArray(IEnumerable<Phase> phases) => m_phases = phases.ToList();

        public Phase this[int index] => m_phases[index];

        public bool IsEmpty => m_phases.Count == 0;

        public int Size => m_phases.Count;

        public IEnumerator GetEnumerator() => m_phases.GetEnumerator();
    }
}
