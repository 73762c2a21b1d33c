// Stand-in for the CAD host's data-model API: GenericRepo, one named repository of a document's generic storage (string keys to string values).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class GenericRepo : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> m_data;

        internal GenericRepo(Dictionary<string, string> data) => m_data = data;

        /// <summary>Adds the entry; false when the key is there already.</summary>
        public bool Add(string key, string value) => m_data.TryAdd(key, value);

        public bool AddOrUpdate(string key, string value)
        {
            m_data[key] = value;
            return true;
        }

        /// <summary>Removes the entry; false when there is none.</summary>
        public bool Remove(string key) => m_data.Remove(key);

        /// <summary>The value under the key into <paramref name="value"/>; false (value unchanged) when there is none.</summary>
        public bool Find(string key, ref string value)
        {
            if (!m_data.TryGetValue(key, out string found))
                return false;
            value = found;
            return true;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_data.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
