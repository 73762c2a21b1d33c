// Stand-in for the CAD host's data-model API: LightboxClientManager, the host's side of the association add-in: its callback and storage helper, temporary graphics overrides and highlights, graphics and schedule update requests.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LightboxClientManager
    {
        private static readonly LightboxClientManager s_instance = new LightboxClientManager();
        private readonly Dictionary<Document, HashSet<ElementId>> m_overrides = new Dictionary<Document, HashSet<ElementId>>();

        public static LightboxClientManager GetInstance() => s_instance;

        public ILightboxClientCallback ClientCallback { get; private set; }
        public IGenericRepoHelper StorageHelper { get; private set; }

        /// <summary>Elements whose graphics were asked to be redrawn, and highlighted references, per document.</summary>
        public Dictionary<Document, List<ElementId>> GraphicsUpdateRequests { get; } = new Dictionary<Document, List<ElementId>>();
        public Dictionary<Document, List<Reference>> HighlightedReferences { get; } = new Dictionary<Document, List<Reference>>();
        public List<string> ExecutedChangesRequests { get; } = new List<string>();

        public void RegisterLightboxClientCallback(ILightboxClientCallback callback) => ClientCallback = callback;

        public void DeregisterLighboxClientCallback() => ClientCallback = null;

        public void RegisterStorageHelper(IGenericRepoHelper helper) => StorageHelper = helper;

        public void DeregisterStorageHelper() => StorageHelper = null;

        /// <summary>Schedules showing association data are refreshed after the open; the stand-in has none to refresh.</summary>
        public void RequestSchedulesUpdateAfterDocumentOpen(Document document)
        {
        }

        public void RequestGraphicalUpdateForElements(Document document, ICollection<ElementId> elements)
        {
            if (!GraphicsUpdateRequests.TryGetValue(document, out List<ElementId> list))
                GraphicsUpdateRequests[document] = list = new List<ElementId>();
            list.AddRange(elements ?? new List<ElementId>());
        }

        /// <summary>The add-in's associations changed; the host refreshes what shows them (the stand-in counts the notes).</summary>
        public int AssociationsChangedNotes { get; private set; }

        public void AssociationsRepoChanged(Document document) => AssociationsChangedNotes++;

        public void ChangesRequestForElementExecuted(Document document, ElementId elementId, string changeType) =>
            ExecutedChangesRequests.Add($"{changeType} {elementId}");

        public void AddTemporaryGraphicsOverrides(Document document, ICollection<ElementId> ids)
        {
            if (!m_overrides.TryGetValue(document, out HashSet<ElementId> set))
                m_overrides[document] = set = new HashSet<ElementId>();
            set.UnionWith(ids ?? new List<ElementId>());
        }

        public ISet<ElementId> GetTemporaryGraphicsOverrides(Document document) =>
            m_overrides.TryGetValue(document, out HashSet<ElementId> set) ? new HashSet<ElementId>(set) : new HashSet<ElementId>();

        public void RemoveTemporaryGraphicsOverrides(Document document, ICollection<ElementId> ids)
        {
            if (m_overrides.TryGetValue(document, out HashSet<ElementId> set))
                set.ExceptWith(ids ?? new List<ElementId>());
        }

        public bool HasTemporaryGraphicsOverrides(Document document, ElementId id) => m_overrides.TryGetValue(document, out HashSet<ElementId> set) && set.Contains(id);

        public bool HasAnyTemporaryGraphicsOverrides(Document document) => m_overrides.TryGetValue(document, out HashSet<ElementId> set) && set.Any();

        public void HighlightReferences(Document document, IList<Reference> references) => HighlightedReferences[document] = references?.ToList() ?? new List<Reference>();
    }
}
