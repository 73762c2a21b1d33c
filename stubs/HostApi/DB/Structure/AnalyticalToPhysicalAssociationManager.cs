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
                s_managers[document] = manager = new AnalyticalToPhysicalAssociationManager();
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

        private readonly List<(HashSet<ElementId> Analytical, HashSet<ElementId> Physical)> m_associations = new List<(HashSet<ElementId>, HashSet<ElementId>)>();

        /// <summary>Associates the analytical elements with the physical ones (the host's own relation).</summary>
        public void AddAssociation(ISet<ElementId> analyticalIds, ISet<ElementId> physicalIds) =>
            m_associations.Add((new HashSet<ElementId>(analyticalIds), new HashSet<ElementId>(physicalIds)));

        /// <summary>Removes the associations the element is in.</summary>
        public void RemoveAssociation(ElementId id) => m_associations.RemoveAll(a => a.Analytical.Contains(id) || a.Physical.Contains(id));

        /// <summary>The elements associated with the element on the other side.</summary>
        public ISet<ElementId> GetAssociatedElementIds(ElementId id)
        {
            var result = new HashSet<ElementId>();
            foreach (var (analytical, physical) in m_associations)
            {
                if (analytical.Contains(id)) result.UnionWith(physical);
                if (physical.Contains(id)) result.UnionWith(analytical);
            }
            return result;
        }

        public static void SetAssociationsChanged(Document document, ISet<ElementId> ids) =>
            GetAnalyticalToPhysicalAssociationManager(document)?.ChangedElements.UnionWith(ids);
    }
}
