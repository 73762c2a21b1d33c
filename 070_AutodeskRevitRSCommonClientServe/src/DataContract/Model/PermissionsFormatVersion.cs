/*
 * Data contract enum of permissions format versions; Latest aliases the newest version, 3.
 */
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    [DataContract(Name = "PermissionsFormatVersion", Namespace = Namespaces.MODEL_NAMESPACE)]
    public enum PermissionsFormatVersion {
        [EnumMember]
        First = 0,
        /// <summary>
        /// AddModifierField and UseTransaction both equal 1, so the two cannot be told apart at run
        /// time.
        /// </summary>
        [EnumMember]
        AddModifierField = 1,
        [EnumMember]
        UseTransaction = 1,
        [EnumMember]
        AddReadableElementInfoInRequest = 2,
        [EnumMember]
        AddPermissionsData = 3,
        Latest = AddPermissionsData,
    }
}
