/*
 * Data contract enum of write actions on a resource, with implicit values 0 to 3 in declared
 * order.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    [DataContract(Name = "ModelDataResourceWriteAction", Namespace = Namespaces.MODEL_NAMESPACE)]
    public enum ModelDataResourceWriteAction {
        [EnumMember]
        Add,
        [EnumMember]
        Update,
        [EnumMember]
        Delete,
        [EnumMember]
        Obsolete
    }
}
