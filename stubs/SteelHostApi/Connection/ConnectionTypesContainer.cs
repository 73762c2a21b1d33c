// Stand-in for the steel host's connection API: the catalogue of connection types (by the rule that builds them).
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.Connection
{
    public class ConnectionTypesContainer
    {
        private readonly Dictionary<string, StructuralConnectionData> m_types = new Dictionary<string, StructuralConnectionData>();

        public static ConnectionTypesContainer Instance { get; } = new ConnectionTypesContainer();

        /// <summary>Makes the connection type known (the catalogue is read from the steel databases in the product).</summary>
        public void AddStructuralConnectionData(string ruleRunName, StructuralConnectionData data)
        {
            lock (m_types) m_types[ruleRunName] = data;
        }

        /// <summary>The connection type built by the rule, or null.</summary>
        public StructuralConnectionData GetStructuralConnectionData(string ruleRunName)
        {
            lock (m_types) return m_types.TryGetValue(ruleRunName ?? "", out StructuralConnectionData data) ? data : null;
        }
    }
}
