// Stand-in for the steel connection types catalogue (BondsMigration): the connection types known, by the guid of their type.
using System;
using System.Collections.Generic;

namespace BondsMigration
{
    public class ConnectionTypesContainer
    {
        private readonly Dictionary<Guid, PaletteItem> m_types = new Dictionary<Guid, PaletteItem>();

        public static ConnectionTypesContainer Instance { get; } = new ConnectionTypesContainer();

        /// <summary>Makes the connection type known (the catalogue is loaded from the host's data in the product).</summary>
        public void AddConnectionType(Guid typeGuid, PaletteItem item)
        {
            lock (m_types) m_types[typeGuid] = item;
        }

        /// <summary>The connection type with the guid, or null.</summary>
        public PaletteItem GetConnectionByType(Guid typeGuid)
        {
            lock (m_types) return m_types.TryGetValue(typeGuid, out PaletteItem item) ? item : null;
        }
    }
}
