// Stand-in for the CAD host's data-model API: GenericRepoLocalStorage, a document's generic storage of named repositories, and the undo items registered with its transactions.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class GenericRepoLocalStorage
    {
        private static readonly ConditionalWeakTable<Document, GenericRepoLocalStorage> s_storages = new ConditionalWeakTable<Document, GenericRepoLocalStorage>();
        private readonly Dictionary<string, Dictionary<string, string>> m_repos = new Dictionary<string, Dictionary<string, string>>();
        private readonly List<Guid> m_undoInfos = new List<Guid>();

        /// <summary>The document's storage; null for a family document.</summary>
        public static GenericRepoLocalStorage GetGenericRepoLocalStorage(Document document) =>
            document == null || document.IsFamilyDocument ? null : s_storages.GetValue(document, d => new GenericRepoLocalStorage());

        /// <summary>The named repository; null when it was never set.</summary>
        public GenericRepo GetRepoData(string name) =>
            name != null && m_repos.TryGetValue(name, out Dictionary<string, string> data) ? new GenericRepo(data) : null;

        /// <summary>Sets the named repository to a copy of the entries.</summary>
        public void SetRepoData(string name, IDictionary<string, string> data) => m_repos[name] = new Dictionary<string, string>(data);

        /// <summary>The names of the repositories set, in order.</summary>
        public IList<string> GetRepoNames() => new List<string>(m_repos.Keys);

        /// <summary>Removes the named repository; false when there is none.</summary>
        public bool RemoveRepo(string name) => name != null && m_repos.Remove(name);

        /// <summary>Registers an undo item with the current transaction: undoing it calls the helper server's Undo with this id.</summary>
        public void RegisterUndoInfo(Guid id) => m_undoInfos.Add(id);

        /// <summary>The undo items registered, oldest first.</summary>
        public IList<Guid> GetRegisteredUndoInfos() => new List<Guid>(m_undoInfos);

        /// <summary>Asks worksharing to keep the storage's data with the local changes; the stand-in's documents are not shared.</summary>
        public void RequestWorkSharingProtectionOfSensitiveData()
        {
        }
    }
}
