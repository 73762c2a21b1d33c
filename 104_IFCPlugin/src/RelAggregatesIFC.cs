/*
 * Records a whole–part decomposition by creating an IfcRelAggregates that ties one relating object
 * to a list of related objects. The relation gets a new global id and the context's owner history,
 * and is added to the shared instance model.
 */
using System.Collections.Generic;

using IFC2X3;

namespace IFCPlugin
{
    class RelAggregatesIFC
    {
        public static void AddRelAggregates(IfcObjectDefinition relatingObject,
                                            List<IfcObjectDefinition> relatedObjects)
        {
            // This overload leaves the relation's name and description null.
            AddRelAggregates(null, null, relatingObject, relatedObjects);

        }

        public static void AddRelAggregates(string name,
                                            string description,
                                            IfcObjectDefinition relatingObject,
                                            List<IfcObjectDefinition> relatedObjects)
        {
            IfcRelAggregates ifcRelAgg = new IfcRelAggregates();

            ifcRelAgg.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);
            ifcRelAgg.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            ifcRelAgg.Name = name;
            ifcRelAgg.Description = description;
            ifcRelAgg.RelatingObject = relatingObject;
            // The list is copied, so the caller can clear or reuse its own list afterwards, as the
            // project setup does with its storey list after each building.
            ifcRelAgg.RelatedObjects = new List<IfcObjectDefinition>(relatedObjects);

            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcRelAgg);
        }
    }
}
