// Stand-in for the CAD host's data-model API: ReferenceArray, a list of references.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ReferenceArray : APIObject, IEnumerable<Reference>
    {
        private readonly List<Reference> m_items = new List<Reference>();

        public int Size => m_items.Count;

        public Reference this[int index] => m_items[index];

        public void Append(Reference reference) => m_items.Add(reference);

        public IEnumerator<Reference> GetEnumerator() => m_items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
