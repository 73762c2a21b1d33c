/*
 * Creates one IfcRelConnectsWithRealizingElements that connects a relating element to a related
 * element through a list of realizing elements. The relation gets a new global id and the
 * context's owner history, and is added to the shared instance model.
 */
using System.Collections.Generic;

using IFC2X3;

namespace IFCPlugin
{
    class RelConnectsWithRealizingElementsIFC
    {
        /// <summary>
        /// There is no duplicate check, so each call adds a further relationship even when the same
        /// pair of elements was already connected.
        /// </summary>
        public static void SetRelConnectsWithRealizingElements(string name,
                                                               string description,
                                                               IfcElement relatingElement,
                                                               IfcElement relatedElement,
                                                               List<IfcElement> elements)
        {
            IfcRelConnectsWithRealizingElements ifcRelConnWReaElem = new IfcRelConnectsWithRealizingElements();

            ifcRelConnWReaElem.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);
            ifcRelConnWReaElem.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            ifcRelConnWReaElem.Name = name;
            ifcRelConnWReaElem.Description = description;
            ifcRelConnWReaElem.RelatingElement = relatingElement;
            ifcRelConnWReaElem.RelatedElement = relatedElement;
            ifcRelConnWReaElem.RealizingElements = elements;

            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcRelConnWReaElem);
        }
        
    }
}
