// Stand-in for the CAD host's data-model API: SteelElementProperties, the fabrication link the host keeps on an element (fabrication unique id, needed end extensions).
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelElementProperties
    {
        private static readonly ConditionalWeakTable<Element, SteelElementProperties> s_properties = new ConditionalWeakTable<Element, SteelElementProperties>();
        private readonly double[] m_neededExtensions = new double[2];

        private SteelElementProperties(Guid uniqueId) => UniqueID = uniqueId;

        /// <summary>The unique id of the element's fabrication object.</summary>
        public Guid UniqueID { get; set; }

        /// <summary>Links the element to the fabrication object; an existing link takes the new id when <paramref name="replace"/> is set.</summary>
        public static bool AddToElement(Element element, Guid uniqueId, bool replace = false)
        {
            if (s_properties.TryGetValue(element, out SteelElementProperties existing))
            {
                if (replace)
                    existing.UniqueID = uniqueId;
                return replace;
            }
            var properties = new SteelElementProperties(uniqueId);
            s_properties.Add(element, properties);
            return true;
        }

        public static SteelElementProperties GetSteelElementProperties(Element element) =>
            element != null && s_properties.TryGetValue(element, out SteelElementProperties properties) ? properties : null;

        /// <summary>The element linked to the fabrication object with the unique id; InvalidElementId when none.</summary>
        public static ElementId GetRevitId(Document doc, Guid uniqueId)
        {
            if (doc == null || uniqueId == Guid.Empty) return ElementId.InvalidElementId;
            foreach (Element element in new FilteredElementCollector(doc))
                if (GetSteelElementProperties(element)?.UniqueID == uniqueId) return element.Id;
            return ElementId.InvalidElementId;
        }

        /// <summary>The fabrication id of the referenced element; empty when it has no fabrication link.</summary>
        public static Guid GetFabricationUniqueID(Document doc, Reference reference) =>
            reference == null ? Guid.Empty : GetSteelElementProperties(doc?.GetElement(reference.ElementId))?.UniqueID ?? Guid.Empty;

        /// <summary>The extension (feet) the element needs at its start (0) or end (1).</summary>
        public double GetNeededExtension(int end) => m_neededExtensions[end == 0 ? 0 : 1];

        public void SetNeededExtension(int end, double extension) => m_neededExtensions[end == 0 ? 0 : 1] = extension;

        private static readonly ConditionalWeakTable<Document, System.Collections.Generic.Dictionary<string, ElementId>> s_materials = new ConditionalWeakTable<Document, System.Collections.Generic.Dictionary<string, ElementId>>();

        /// <summary>Registers the document's material under the steel model's material key.</summary>
        public static void RegisterMaterial(Document doc, ElementId materialId, string key) => s_materials.GetOrCreateValue(doc)[key] = materialId;

        /// <summary>The document's material registered under the steel material key; InvalidElementId when none.</summary>
        public static ElementId GetRevitMaterialId(Document doc, string key) =>
            key != null && s_materials.TryGetValue(doc, out var map) && map.TryGetValue(key, out ElementId id) ? id : ElementId.InvalidElementId;

        /// <summary>The steel material key the document's material is registered under; null when none.</summary>
        public static string GetExternalMaterial(Document doc, ElementId materialId) =>
            s_materials.TryGetValue(doc, out var map) ? map.FirstOrDefault(kv => kv.Value == materialId).Key : null;

        /// <summary>A reference to the element linked to the fabrication object; null when none.</summary>
        public static Reference GetReference(Document doc, Guid uniqueId)
        {
            Element element = doc.GetElement(GetRevitId(doc, uniqueId));
            return element == null ? null : new Reference(element);
        }

        /// <summary>Removes the element's fabrication link.</summary>
        public static bool RemoveFromElement(Element element) => s_properties.Remove(element);

        /// <summary>What changed last, so the host regenerates the element.</summary>
        public SteelElementRegenChangeType? PendingChange { get; private set; }

        public void SetChanged(SteelElementRegenChangeType change) => PendingChange = change;

        /// <summary>After a paste: the link takes the pasted object's unique id.</summary>
        public void UpdateExternalUniqueIdsAfterPaste(System.Collections.Generic.IDictionary<Guid, Guid> copyToPasted)
        {
            if (copyToPasted.TryGetValue(UniqueID, out Guid pasted))
                UniqueID = pasted;
        }

        /// <summary>True once the element's dimension references are rebuilt lazily (its steel faces changed).</summary>
        public bool DimensionRefsLazy { get; private set; }

        public void MakeDimensionRefsLazyForSteelElement(Document doc) => DimensionRefsLazy = true;

        /// <summary>Drops the generation history and renumbers the face and end tags: the element regenerates its graphics.</summary>
        public void ResetHistoryAndUpdateFaceEndTags(Document doc) => SetChanged(SteelElementRegenChangeType.kGraphics);

        /// <summary>True once the element has steel graphics (set when the host regenerated them).</summary>
        public bool HasGraphics { get; set; }

        /// <summary>True for a framing element whose steel object can have a cell (a cut volume): beams and columns.</summary>
        public static bool CanHaveCell(Element element) => element is FamilyInstance fi && (fi.StructuralType == Structure.StructuralType.Beam || fi.StructuralType == Structure.StructuralType.Column);

        /// <summary>The document's steel elements that have posted warnings.</summary>
        public static System.Collections.Generic.ICollection<ElementId> GetElemsWithWarnings(Document doc) =>
            System.Linq.Enumerable.ToList(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.SelectMany(doc.PostedFailures, f => f.FailingElements)));
    }
}
