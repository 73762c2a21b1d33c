// Stand-in for the CAD host's data-model API: UpdaterRegistry, the updaters run when a transaction commits.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class UpdaterRegistry
    {
        private sealed class Registration
        {
            public IUpdater Updater;
            public bool IsOptional;
            public Document Document; // null: every document
            public readonly List<(ElementFilter Filter, ChangeType Change, Document Document)> Triggers = new List<(ElementFilter, ChangeType, Document)>();
        }

        private static readonly List<Registration> s_updaters = new List<Registration>();

        /// <summary>Raised after an updater ran on a commit (for the host stand-in to report), with the changes it was given.</summary>
        public static event System.Action<IUpdater, UpdaterData> Executed;

        public static void RegisterUpdater(IUpdater updater, bool isOptional = false) => RegisterUpdater(updater, null, isOptional);

        /// <summary>Registers the updater for one document only.</summary>
        public static void RegisterUpdater(IUpdater updater, Document document, bool isOptional)
        {
            if (IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The updater is registered already.", "updater");
            }

            s_updaters.Add(new Registration { Updater = updater, IsOptional = isOptional, Document = document });
        }

        public static IList<UpdaterInfo> GetRegisteredUpdaterInfos() => s_updaters
            .Select(r => new UpdaterInfo(r.Updater.GetUpdaterName(), r.Updater.GetAdditionalInformation(), r.IsOptional)).ToList();

        public static void UnregisterUpdater(UpdaterId id) => s_updaters.RemoveAll(r => r.Updater.GetUpdaterId().Equals(id));

        public static bool IsUpdaterRegistered(UpdaterId id) => s_updaters.Any(r => r.Updater.GetUpdaterId().Equals(id));

        /// <summary>Whether the updater is registered for the document (or for every document).</summary>
        public static bool IsUpdaterRegistered(UpdaterId id, Document document) =>
            s_updaters.Any(r => r.Updater.GetUpdaterId().Equals(id) && (r.Document == null || r.Document == document));

        /// <summary>Unregisters the updater's registration for the document.</summary>
        public static void UnregisterUpdaterInternal(UpdaterId id, Document document) =>
            s_updaters.RemoveAll(r => r.Updater.GetUpdaterId().Equals(id) && (r.Document == null || r.Document == document));

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change) => AddTrigger(id, null, filter, change);

        /// <summary>Adds a trigger that fires for changes in the given document only.</summary>
        public static void AddTrigger(UpdaterId id, Document document, ElementFilter filter, ChangeType change)
        {
            Registration registration = s_updaters.FirstOrDefault(r => r.Updater.GetUpdaterId().Equals(id)) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The updater is not registered.", "id");
            registration.Triggers.Add((filter, change, document));
        }

        /// <summary>Runs each updater whose triggers match the document's changes in the open transaction.</summary>
        internal static void Execute(Document document)
        {
            foreach (Registration registration in s_updaters.Where(r => r.Document == null || r.Document == document).ToList())
            {
                List<ElementId> Matching(IEnumerable<Element> changed, int kind) => changed
                    .Where(e => registration.Triggers.Any(t => (t.Document == null || t.Document == document) && (t.Change.Kinds & kind) != 0 && t.Filter.PassesFilter(e)))
                    .Select(e => e.Id).ToList();

                var data = new UpdaterData(document,
                    Matching(document.m_added, ChangeType.Addition),
                    Matching(document.m_modified, ChangeType.Modification),
                    Matching(document.m_deleted, ChangeType.Deletion));
                if (data.HasChanges)
                {
                    registration.Updater.Execute(data);
                    Executed?.Invoke(registration.Updater, data);
                }
            }
        }
    }
}
