/*
 * Data contract enum of permission kinds, where 0 means unspecified.
 */
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    [DataContract( Name = "PermissionType", Namespace = Namespaces.MODEL_NAMESPACE )]
    public enum PermissionType {
        [EnumMember]
        Unspecified = 0,
        [EnumMember]
        User = 1,
        [EnumMember]
        Element = 2,
        [EnumMember]
        Workset = 3,
        [EnumMember]
        Request = 4,
        /// <summary>
        /// These aliases bound the real kinds, 1 to 4, and leave out Unspecified; neither has an
        /// EnumMember attribute.
        /// </summary>
        FirstPermissionType = User,
        LastPermissionType = Request,
    }
}
