// Stand-in for the CAD host's data-model API: AnalyticalToPhysicalAssociationManager, tells analytical from physical structural elements (by category) and hears of changed associations.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalToPhysicalAssociationManager : APIObject
    {
        private static readonly HashSet<string> s_physical = new HashSet<string>
        {
            "OST_StructuralFraming", "OST_StructuralColumns", "OST_Columns", "OST_Walls", "OST_Floors", "OST_StructuralFoundation", "OST_Roofs"
        };
        private static readonly Dictionary<Document, AnalyticalToPhysicalAssociationManager> s_managers = new Dictionary<Document, AnalyticalToPhysicalAssociationManager>();

        /// <summary>Elements whose associations changed, as the add-in reported them.</summary>
        public ISet<ElementId> ChangedElements { get; } = new HashSet<ElementId>();

        public static AnalyticalToPhysicalAssociationManager GetAnalyticalToPhysicalAssociationManager(Document document)
        {
            if (document == null)
                return null;
            if (!s_managers.TryGetValue(document, out AnalyticalToPhysicalAssociationManager manager))
                s_managers[document] = manager = new AnalyticalToPhysicalAssociationManager { m_document = document };
            return manager;
        }

        /// <summary>An element of an analytical category (member, panel, node, …).</summary>
        public static bool IsAnalyticalElement(Document document, ElementId id) =>
            document?.GetElement(id)?.Category?.Name?.StartsWith("OST_Analytical") == true;

        /// <summary>An element of a physical structural category (framing, columns, walls, floors, foundations, roofs).</summary>
        public static bool IsPhysicalElement(Document document, ElementId id)
        {
            string category = document?.GetElement(id)?.Category?.Name;
            return category != null && s_physical.Contains(category);
        }

        private Document m_document;

        /// <summary>
        /// Associates the analytical elements with the physical ones. The host keeps these
        /// associations through the association add-in's client callback; none registered, nothing is kept.
        /// </summary>
        public void AddAssociation(ISet<ElementId> analyticalIds, ISet<ElementId> physicalIds) =>
            LightboxClientManager.GetInstance().ClientCallback?.AddAssociationBetweenLocalElements(m_document, analyticalIds, physicalIds);

        public void AddAssociation(ElementId analyticalId, ElementId physicalId) =>
            AddAssociation(new HashSet<ElementId> { analyticalId }, new HashSet<ElementId> { physicalId });

        public bool HasAssociation(ElementId id) => GetAssociatedElementIds(id).Count > 0;

        /// <summary>Removes the associations the element is in (through the client callback).</summary>
        public void RemoveAssociation(ElementId id) =>
            LightboxClientManager.GetInstance().ClientCallback?.RemoveAssociationsForLocalElement(m_document, id);

        /// <summary>The elements associated with the element (through the client callback; empty without one).</summary>
        public ISet<ElementId> GetAssociatedElementIds(ElementId id)
        {
            var client = LightboxClientManager.GetInstance().ClientCallback;
            var result = new HashSet<ElementId>();
            if (client != null)
            {
                result.UnionWith(client.GetExternalCounterParts(m_document, id) ?? new HashSet<ElementId>());
                result.UnionWith(client.GetLocalCounterParts(m_document, id) ?? new HashSet<ElementId>());
            }
            return result;
        }

        /// <summary>The first element associated with the element; invalid when it has none.</summary>
        public ElementId GetAssociatedElementId(ElementId id)
        {
            foreach (var associated in GetAssociatedElementIds(id))
                return associated;
            return ElementId.InvalidElementId;
        }

        public static void SetAssociationsChanged(Document document, ISet<ElementId> ids) =>
            GetAnalyticalToPhysicalAssociationManager(document)?.ChangedElements.UnionWith(ids);
    }
}
