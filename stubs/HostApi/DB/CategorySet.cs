// Stand-in for the CAD host's data-model API: CategorySet.
namespace Autodesk.Revit.DB
{
    public class CategorySet : APIObject, System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.List<Category> m_items = new System.Collections.Generic.List<Category>();

        public int Size => m_items.Count;

        public bool IsEmpty => m_items.Count == 0;

        public bool Insert(Category item)
        {
            if (m_items.Contains(item)) return false;
            m_items.Add(item);
            return true;
        }

        public bool Contains(Category item) => m_items.Contains(item);

        public System.Collections.IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }
}
