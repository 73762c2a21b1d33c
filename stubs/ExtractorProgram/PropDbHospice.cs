// Stand-in for the model extractor program's libraries: PropDbHospice, the property databases of open documents, kept in memory.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace RVT2LMV
{
    public class PropDbHospice
    {
        private static readonly PropDbHospice s_instance = new PropDbHospice();
        private readonly ConditionalWeakTable<Document, MemoryDbManager> m_managers = new ConditionalWeakTable<Document, MemoryDbManager>();

        public static PropDbHospice Instance() => s_instance;

        public IDbManager GetDbManager(Document document) => m_managers.GetValue(document, d => new MemoryDbManager());

        /// <summary>Viewable ids committed for the document: element to views.</summary>
        public IReadOnlyCollection<(string element, string view)> GetViewableIds(Document document) => ((MemoryDbManager)GetDbManager(document)).Committed;

        private class MemoryDbManager : IDbManager
        {
            private readonly List<(string, string)> m_pending = new List<(string, string)>();
            public List<(string element, string view)> Committed { get; } = new List<(string, string)>();
            public void BeginTransaction() => m_pending.Clear();
            public void OnExportViewableIdToDb(string elementUniqueId, string viewUniqueId) => m_pending.Add((elementUniqueId, viewUniqueId));
            public void CommitTransaction() { Committed.AddRange(m_pending); m_pending.Clear(); }
        }
    }
}
