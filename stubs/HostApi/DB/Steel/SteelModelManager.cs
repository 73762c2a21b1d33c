// Stand-in for the CAD host's data-model API: the host's SteelModelManager, where the steel fabrication model link registers its callback.
namespace Autodesk.Revit.DB.Steel
{
    public class SteelModelManager
    {
        private static readonly SteelModelManager s_instance = new SteelModelManager();
        private ISteelModelCallback m_callback;

        public static SteelModelManager GetInstance() => s_instance;

        /// <summary>Registers the callback the host calls for the steel fabrication model (one at a time; null removes it).</summary>
        public void SetSteelModelCallback(ISteelModelCallback callback) => m_callback = callback;

        public ISteelModelCallback GetSteelModelCallback() => m_callback;

        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<Document, SteelElementTempGeometryContainer> m_tempGeometry = new System.Runtime.CompilerServices.ConditionalWeakTable<Document, SteelElementTempGeometryContainer>();
        private readonly System.Collections.Generic.List<(Document doc, System.Guid undoId)> m_undoItems = new System.Collections.Generic.List<(Document, System.Guid)>();
        private readonly System.Collections.Generic.Dictionary<System.Guid, Transform> m_cacheTransforms = new System.Collections.Generic.Dictionary<System.Guid, Transform>();
        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<Solid, object> m_solidHistory = new System.Runtime.CompilerServices.ConditionalWeakTable<Solid, object>();

        public SteelElementTempGeometryContainer GetSteelElementTempGeometryContainer(Document doc) => m_tempGeometry.GetOrCreateValue(doc);

        /// <summary>Adds an undo item of the document's steel changes to the host's undo list.</summary>
        public void CreateSteelElementsUndoItem(Document doc, System.Guid undoId) => m_undoItems.Add((doc, undoId));

        public System.Collections.Generic.IReadOnlyList<(Document doc, System.Guid undoId)> SteelUndoItems => m_undoItems;

        /// <summary>Moves the element's cached steel graphics by the transform until they are regenerated.</summary>
        public void RequestCacheTransform(Document doc, System.Guid uid, Transform transform) => m_cacheTransforms[uid] = transform;

        /// <summary>True when the host waits for the steel tasks to finish (no idle-time execution); never here.</summary>
        public bool IsAwaitModeEnforced() => false;

        /// <summary>True when a steel task stored secondary data in the document; the host's tasks run at once here, so none.</summary>
        public bool IsAnySteelTaskSecondaryData(Document doc) => false;

        /// <summary>Marks the solid's geometry with the steel generation history it came from.</summary>
        public void AttachSteelGeometryGenerationHistoryToGeometry(Solid solid, int historyId) => m_solidHistory.AddOrUpdate(solid, historyId);

        /// <summary>The steel elements whose graphics the host regenerates (and those whose cached graphics it drops).</summary>
        public System.Collections.Generic.List<ElementId> GraphicsUpdates { get; } = new System.Collections.Generic.List<ElementId>();

        public void RequestGraphicalUpdateForSteelElements(Document doc, System.Collections.Generic.ICollection<ElementId> ids, System.Collections.Generic.ICollection<ElementId> idsToReset) => GraphicsUpdates.AddRange(ids);

        /// <summary>Drops the host's cached subelements of external entities (all when the list is empty).</summary>
        public void ClearSubElementsCacheForExternalEntities(Document doc, System.Collections.Generic.IList<System.Guid> uids)
        {
        }

        /// <summary>Records that a connection's joint dialog asked for the changes (the host's undo name).</summary>
        public System.Collections.Generic.List<(string connectionId, string changes)> ConnectionUpdates { get; } = new System.Collections.Generic.List<(string, string)>();

        public void ConnectionUpdateRequested(Document doc, string connectionId, string changes) => ConnectionUpdates.Add((connectionId, changes));
    }
}
