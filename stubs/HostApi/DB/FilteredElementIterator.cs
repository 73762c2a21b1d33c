// Stand-in for the CAD host's data-model API: FilteredElementIterator, walks a collector's elements from the first.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FilteredElementIterator
    {
        private readonly IList<Element> m_elements;
        private int m_index;
        private bool m_started;

        internal FilteredElementIterator(IList<Element> elements) => m_elements = elements;

        public bool IsDone()
        {
            m_started = true;
            return m_index >= m_elements.Count;
        }

        /// <summary>The first call, before anything was read, moves onto the first element (a loop "while (MoveNext())").</summary>
        public bool MoveNext()
        {
            if (m_started) m_index++;
            m_started = true;
            return m_index < m_elements.Count;
        }

        public Element Current => IsDone() ? null : m_elements[m_index];

        public void Reset() => (m_index, m_started) = (0, false);
    }
}
