// Stand-in for the CAD host's data-model API: ElementSet.
namespace Autodesk.Revit.DB
{
    public class ElementSet : APIObject, System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.List<Element> m_items = new System.Collections.Generic.List<Element>();

        public int Size => m_items.Count;

        public bool IsEmpty => m_items.Count == 0;

        public bool Insert(Element item)
        {
            if (m_items.Contains(item)) return false;
            m_items.Add(item);
            return true;
        }

        public bool Contains(Element item) => m_items.Contains(item);

        public void Clear() => m_items.Clear();

        public System.Collections.IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }
}
