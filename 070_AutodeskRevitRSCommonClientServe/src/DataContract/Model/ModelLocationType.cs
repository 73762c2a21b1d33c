/*
 * Data contract enum that starts at 1, so the default value 0 matches no member.
 */
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    [DataContract(Name="ModelLocationType", Namespace= Namespaces.MODEL_NAMESPACE)]
    public enum ModelLocationType {
        [EnumMember]
        Server = 1,
        [EnumMember]
        Cloud = 2
    }
}
