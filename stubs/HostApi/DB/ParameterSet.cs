// Stand-in for the CAD host's data-model API: ParameterSet.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// List-backed; Insert returns false for a parameter already held, compared by reference.
    /// </summary>
    public class ParameterSet : APIObject, System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.List<Parameter> m_items = new System.Collections.Generic.List<Parameter>();

        public int Size => m_items.Count;

        public bool IsEmpty => m_items.Count == 0;

        public bool Insert(Parameter item)
        {
            if (m_items.Contains(item)) return false;
            m_items.Add(item);
            return true;
        }

        public bool Contains(Parameter item) => m_items.Contains(item);

        public System.Collections.IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }
}
