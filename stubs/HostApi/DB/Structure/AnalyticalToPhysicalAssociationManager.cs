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

        public static void SetAssociationsChanged(Document document, ISet<ElementId> ids) =>
            GetAnalyticalToPhysicalAssociationManager(document)?.ChangedElements.UnionWith(ids);
    }
}
