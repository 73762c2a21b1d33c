// Stand-in for the CAD host's data-model API: SteelElementProperties, the fabrication link the host keeps on an element (fabrication unique id, needed end extensions).
using System;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelElementProperties
    {
        private static readonly ConditionalWeakTable<Element, SteelElementProperties> s_properties = new ConditionalWeakTable<Element, SteelElementProperties>();
        private readonly double[] m_neededExtensions = new double[2];

        private SteelElementProperties(Guid uniqueId) => UniqueID = uniqueId;

        /// <summary>The unique id of the element's fabrication object.</summary>
        public Guid UniqueID { get; private set; }

        /// <summary>Links the element to the fabrication object; an existing link takes the new id when <paramref name="replace"/> is set.</summary>
        public static SteelElementProperties AddToElement(Element element, Guid uniqueId, bool replace)
        {
            if (s_properties.TryGetValue(element, out SteelElementProperties existing))
            {
                if (replace)
                    existing.UniqueID = uniqueId;
                return existing;
            }
            var properties = new SteelElementProperties(uniqueId);
            s_properties.Add(element, properties);
            return properties;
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
    }
}
