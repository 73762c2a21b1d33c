// Stand-in for the steel host's managed API: the host's own filer, items kept by name in the order written, with a version.
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class Filer : IFiler
    {
        private readonly Dictionary<string, object> m_items = new Dictionary<string, object>();
        private readonly List<string> m_order = new List<string>();
        private int m_version;

        public void WriteVersion(int version) => m_version = version;

        public int ReadVersion() => m_version;

        public void WriteItem(object value, string name)
        {
            if (!m_items.ContainsKey(name)) m_order.Add(name);
            m_items[name] = value;
        }

        public object ReadItem(string name) => m_items.TryGetValue(name, out object value) ? value : null;

        public int Length() => m_items.Count;

        public Dictionary<string, object> GetItems()
        {
            var items = new Dictionary<string, object>();
            foreach (string name in m_order) items[name] = m_items[name];
            return items;
        }
    }
}
