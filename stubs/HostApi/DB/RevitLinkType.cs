// Stand-in for the CAD host's data-model API: RevitLinkType, the type of a linked model.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class RevitLinkType : ElementType
    {
        /// <summary>Whether the link is managed by a scenario (set when the scenario sync links it).</summary>
        public bool ScenarioBased { get; set; }

        /// <summary>Unloaded for the current user only.</summary>
        public bool LocallyUnloaded { get; set; }

        public LinkedFileStatus Status { get; set; } = LinkedFileStatus.Loaded;

        public LinkedFileStatus GetLinkedFileStatus() => Status;

        public bool IsScenarioBasedRevitLink() => ScenarioBased;

        private ExternalResourceReference m_reference;

        /// <summary>The document's link types (nested links are not kept here).</summary>
        public static IList<ElementId> GetLinks(Document document, bool includeTopLevel, bool includeNested) =>
            includeTopLevel ? document.Elements.OfType<RevitLinkType>().Select(t => t.Id).ToList() : new List<ElementId>();

        public bool RefersToExternalResourceReference(ExternalResourceType resourceType) => m_reference != null;

        public ExternalResourceReference GetExternalResourceReference(ExternalResourceType resourceType) => m_reference;

        /// <summary>Points the link at another resource; a scenario model id in its information makes the link scenario-based.</summary>
        public void UpdateLinkExternalResourceReference(ExternalResourceReference reference)
        {
            m_reference = reference;
            ScenarioBased = reference.GetReferenceInformation().ContainsKey("ScenarioModelId");
        }

        /// <summary>Reloads the linked model; linked models are not opened in this session, so nothing is read.</summary>
        public void ReloadForScenarioSync() => Status = LinkedFileStatus.Loaded;

        /// <summary>Creates a link type for the resource (needs an open transaction).</summary>
        public static LinkLoadResult Create(Document document, ExternalResourceReference reference, RevitLinkOptions options)
        {
            var type = document.CreateElement(new RevitLinkType { Name = System.IO.Path.GetFileName(reference.InSessionPath) });
            type.UpdateLinkExternalResourceReference(reference);
            return new LinkLoadResult(LinkLoadResultType.LinkLoaded, new ModelPath(reference.InSessionPath)) { ElementId = type.Id };
        }
    }
}
