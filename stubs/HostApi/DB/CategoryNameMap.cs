// Stand-in for the CAD host's data-model API: CategoryNameMap, categories by name.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CategoryNameMap : APIObject, IEnumerable
    {
        private readonly SortedDictionary<string, Category> m_items = new SortedDictionary<string, Category>();

        public int Size => m_items.Count;

        public bool IsEmpty => m_items.Count == 0;

        public bool Insert(string key, Category item) => m_items.TryAdd(key, item);

        public bool Contains(string key) => m_items.ContainsKey(key);

        public IEnumerator GetEnumerator() => m_items.Values.GetEnumerator();
    }
}
