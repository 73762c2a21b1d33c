// Stand-in for the steel host's modelling API: a filer kept in memory, whose items a joint's dialog changes as text ("name=value" lines).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class MemoryFiler : Filer
    {
        private string m_changes = "";

        /// <summary>Takes the items of another filer.</summary>
        public void UpdateFrom(IFiler filer)
        {
            if (filer is Filer source)
                foreach (KeyValuePair<string, object> item in source.GetItems()) WriteItem(item.Value, item.Key);
        }

        /// <summary>Applies "name=value" lines to the items; false when there is none.</summary>
        public bool SetChanges(string changes)
        {
            var pairs = (changes ?? "").Split('\n', ';').Select(l => l.Split('=', 2)).Where(p => p.Length == 2 && p[0].Trim().Length > 0).ToList();
            foreach (string[] pair in pairs) WriteItem(pair[1].Trim(), pair[0].Trim());
            m_changes = string.Join(";", pairs.Select(p => p[0].Trim() + "=" + p[1].Trim()));
            return pairs.Count > 0;
        }

        public string GetChanges() => m_changes;
    }
}
