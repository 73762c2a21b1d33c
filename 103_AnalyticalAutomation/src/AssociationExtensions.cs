using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit.Elements;
using RevitServices.Transactions;
using DSElement = Revit.Elements.Element;

namespace AnalyticalAutomation
{
    /// <summary>The node library's shortcuts to the links between analytical and physical elements.</summary>
    internal static class AssociationExtensions
    {
        private static AnalyticalToPhysicalAssociationManager Manager =>
            AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);

        /// <summary>The element linked to this one; null when there is none.</summary>
        public static DSElement GetAssociatedElementIfExists(this DSElement element)
        {
            if (element?.InternalElement == null || Manager == null) return null;
            var id = Manager.GetAssociatedElementId(element.InternalElement.Id);
            return id == ElementId.InvalidElementId ? null : RevitShared.Document.GetElement(id).ToDSType(true);
        }

        /// <summary>The ids of the elements linked to this one; null when there are none.</summary>
        public static List<ElementId> GetAssociatedElementsIfExists(this DSElement element)
        {
            if (element?.InternalElement == null || Manager == null) return null;
            var ids = Manager.GetAssociatedElementIds(element.InternalElement.Id);
            return ids.Count == 0 ? null : ids.ToList();
        }

        /// <summary>True when the element is linked to exactly one element that is linked back to it alone.</summary>
        public static bool IsOneToOneRelation(this DSElement element)
        {
            if (element?.InternalElement == null || Manager == null) return false;
            var ids = Manager.GetAssociatedElementIds(element.InternalElement.Id);
            return ids.Count == 1 && Manager.GetAssociatedElementIds(ids.First()).Count == 1;
        }

        /// <summary>Removes the element's links.</summary>
        public static void RemoveAssociation(this DSElement element)
        {
            if (element?.InternalElement == null || Manager == null) return;
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            Manager.RemoveAssociation(element.InternalElement.Id);
            TransactionManager.Instance.TransactionTaskDone();
        }

        /// <summary>With no element to link, the element's links are removed.</summary>
        public static DSElement AssociateElement(this DSElement element)
        {
            element.RemoveAssociation();
            return element;
        }

        /// <summary>Links the analytical element to the physical one whatever the physical one's category.</summary>
        public static void AssociateElementWithNoElementTypeCheck(this DSElement analytical, DSElement physical)
        {
            if (analytical?.InternalElement == null || physical?.InternalElement == null || Manager == null) return;
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            Manager.AddAssociation(new HashSet<ElementId> { analytical.InternalElement.Id }, new HashSet<ElementId> { physical.InternalElement.Id });
            TransactionManager.Instance.TransactionTaskDone();
        }
    }
}
