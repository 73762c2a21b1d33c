// Stand-in for the CAD host's data-model API: KeyBasedTreeEntriesLoadContent, keyed entries (keynotes, assembly codes) a server loads.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class KeyBasedTreeEntriesLoadContent : ExternalResourceLoadContent
    {
        private readonly List<(string Key, string ParentKey, string Text)> m_entries = new List<(string, string, string)>();

        public bool IsBuilt { get; private set; }

        public void Reset()
        {
            m_entries.Clear();
            IsBuilt = false;
        }

        public void AddEntry(string key, string parentKey, string text) => m_entries.Add((key, parentKey, text));

        /// <summary>Ends the loading; an entry whose parent is missing makes the content invalid.</summary>
        public void BuildEntries() =>
            IsBuilt = m_entries.All(e => string.IsNullOrEmpty(e.ParentKey) || m_entries.Any(p => p.Key == e.ParentKey));

        public IList<string> GetKeys() => m_entries.Select(e => e.Key).ToList();
    }
}
