/*
 * Data contract enum of lock outcomes in the locks namespace. Values are implicit from 0 in
 * declared order, so inserting a member shifts every later value.
 */
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Locks {
    [DataContract(Name = "LockStatus", Namespace = Namespaces.LOCKS_NAMESPACE)]
    public enum LockStatus {
        [EnumMember]
        Unknown,
        [EnumMember]
        Locked,
        [EnumMember]
        Unlocked,
        [EnumMember]
        Busy,
        [EnumMember]
        Missing,
        [EnumMember]
        GaveUp,
        [EnumMember]
        WasLocked,
        [EnumMember]
        WasNotLocked
    }
}
