// Stand-in for the model server's native client core compiled into part 176: the native structs its interop points at; opaque, except the id and GUID values the id getters read back.
internal struct ChannelHandle { }
internal struct CheckoutAndRelinquishWorksetsPermissionsUpdates { }
internal struct CheckoutElementPermissionUpdates { }
internal struct CostAccumulator { }
internal struct CursorHandle { }
internal struct DataKeyType { }
internal struct DllBasedSingleton { }
internal struct EpisodeGUID { internal GUIDvalue value; }
internal struct EventHandle { }
internal struct GrantDenyRequestsPermissionsUpdates { }
internal struct GroupHandle { }
internal struct GUIDvalue { internal _GUID guid; }
internal struct _GUID { internal System.Guid value; }
internal struct io { }
internal struct ICentralLockedCallback { }
internal struct InvariantElementId { internal long originalElementId; internal EpisodeGUID episode; }
internal struct LockHandle { }
internal struct ModelPath { }
internal struct ModelResolvableLocation { }
internal struct ModelSessionToken { }
internal struct OpaqueRecord8B { }
internal struct OpaqueRecord8C { }
internal struct OpaqueRecord8D { }
internal struct OpaqueRecord8E { }
internal struct OpaqueRecord8F { }
internal struct OpaqueRecord8G { }
internal struct OpaqueRecord8H { }
internal struct OpaqueRecord8I { }
internal struct OpaqueRecord8J { }
internal struct OpaqueRecord8K { }
internal struct PartitionGUID { internal GUIDvalue value; }
internal struct PermissionsCacheUpdatedObserver { }
internal struct PermissionsRevision { }
internal struct PermissionsRevisionConstructs { }
internal struct PermissionsUpdates { }
internal struct ReadServerModelDataTask { }
internal struct ReadServerPermissionUpdatesTask { }
internal struct RequestGUID { internal GUIDvalue value; }
internal struct ServerDataStream { }
internal struct ServerModelAccessProvider { }
internal struct ServerModelDataFileStream { }
internal struct ServerModelDataReadSequence { }
internal struct ServerModelDataWriteSequence { }
internal struct ServerPermissionsRevision { }
internal struct ServerPermissionsRevisionConstructs { }
internal struct Singleton { }
internal struct SpanHandle { }
internal struct StringToWchar { }
internal struct type_info { }
internal struct VersionNumber { }
internal struct WorksharingModelStates { }
internal struct WriteServerModelDataTask { }

namespace std
{
    internal struct _Ref_count_base { }
    internal struct NativeBlock23 { }
    internal struct NativeBlock50 { }
    internal struct NativeBlock64 { }
    internal struct StdRecordF { }
    internal struct StdRecordO { }
}

namespace CrsTypes
{
    internal struct CrsRecordC { }
    internal struct CrsRecordI { }
    internal struct CrsRecordJ { }
}

namespace d
{
    internal struct PermissionsCacheUpdatedObserverImpl { }
}

namespace namespace_useReadServerModelDataTaskCostAccumulator
{
    internal struct accessedBy_useReadServerModelDataTaskCostAccumulator { }
}

namespace namespace_useReadServerPermissionUpdatesTaskCostAccumulator
{
    internal struct accessedBy_useReadServerPermissionUpdatesTaskCostAccumulator { }
}

namespace namespace_useWriteServerModelDataTaskCostAccumulator
{
    internal struct accessedBy_useWriteServerModelDataTaskCostAccumulator { }
}

namespace b
{
    /// <summary>Marker type whose module is this assembly's module (C runtime glue).</summary>
    internal class ThisModule { }
}
