/*
 * Links a property set definition to a list of objects by creating an IfcRelDefinesByProperties
 * that has a new global id and the context's owner history, then adds it to the shared instance
 * model.
 */
using System.Collections.Generic;

using IFC2X3;

namespace IFCPlugin
{
    /// <summary>
    /// Class used to define relationship between objects or property
    /// </summary>
    class RelDefinesByPropertiesIFC
    {
        public static void SetRelDefinesByProperties(string name,
                                                    string description,
                                                    List<IfcObject> relatedObjects,
                                                    IfcPropertySetDefinition relatingPropertyDefinition)
        {
            // A null definition creates nothing and raises no error, so callers can pass an
            // optional property set without checking it first.
            if (relatingPropertyDefinition != null)
            {
                IfcRelDefinesByProperties ifcRelDefProp = new IfcRelDefinesByProperties();

                ifcRelDefProp.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);
                ifcRelDefProp.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
                ifcRelDefProp.Name = name;
                ifcRelDefProp.Description = description;
                ifcRelDefProp.RelatedObjects = relatedObjects;
                ifcRelDefProp.RelatingPropertyDefinition = relatingPropertyDefinition;

                EbInstanceModel.EarlyBindingInstanceModel.Add(ifcRelDefProp);
            }
        }
    }
}
