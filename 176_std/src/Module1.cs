/*
 * Bridges native server model-access structures and managed objects. Most methods share one
 * pattern: a native record whose first 8 bytes hold a GCHandle value. An Allocate method stores a
 * fresh handle with no target in that slot, and Set replaces the target and returns the same
 * record so calls can be chained. Get or Read casts the target to the expected type, and Free
 * releases the handle and zeroes the slot. Dispose methods read a native pointer from a slot, run
 * its cleanup, delete it and zero the slot; the remaining helpers copy memory blocks, cache cost
 * accumulators and turn native ids, key types and times into managed values.
 */
using System;
using System.Collections.Generic;
using Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model;
using Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.ModelAccess;
using Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.SessionToken;
using DataStorageClient;
using DataStorageServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Hands _atexit_m a function pointer to baz, so baz is queued to run when the runtime's exit
    /// handlers run. A second call queues it a second time.
    /// </summary>
    internal static unsafe void RegisterExitHandler()
    {
        _atexit_m((delegate*<void>)&baz);
    }

    /// <summary>
    /// Reads the first pointer-sized field of the converter and returns it as a wide-character
    /// pointer; nothing is copied, so the result is only valid while the converter holds that
    /// buffer.
    /// </summary>
    internal static unsafe char* GetWideStringPointer(StringToWchar* converter)
    {
        return *(char**)converter;
    }

    internal static unsafe int TryAcquireSyncObject(CSyncObject* syncObject, int timeout, int* result)
    {
        return 1;
    }

    /// <summary>
    /// Forwards the lock to clw unchanged.
    /// </summary>
    internal static unsafe void ReleaseSingleLock(CSingleLock* singleLock)
    {
        clw(singleLock);
    }

    /// <summary>
    /// Sets re back to null, so the next EnsureReadModelDataAccumulator call runs bbq again. The
    /// accessor argument is not read.
    /// </summary>
    internal static unsafe void ClearReadModelDataAccumulator(namespace_useReadServerModelDataTaskCostAccumulator.accessedBy_useReadServerModelDataTaskCostAccumulator* accessor)
    {
        re = null;
    }

    /// <summary>
    /// Calls bbq only while re is null; once re is non-null, repeated calls do nothing until
    /// ClearReadModelDataAccumulator resets it.
    /// </summary>
    internal static unsafe void EnsureReadModelDataAccumulator()
    {
        if (re == null)
        {
            bbq();
        }
    }

    /// <summary>
    /// Reinterprets the DLL-based singleton as a Singleton pointer and hands it to ckq; the address
    /// itself is unchanged.
    /// </summary>
    internal static unsafe void DestroyDllSingleton(DllBasedSingleton* singleton)
    {
        ckq((Singleton*)singleton);
    }

    /// <summary>
    /// Returns whatever bbt yields; the task argument is not used, so every task gets the same
    /// result from this call.
    /// </summary>
    internal static unsafe CostAccumulator* GetReadModelDataCostAccumulator(ReadServerModelDataTask* task)
    {
        return bbt();
    }

    /// <summary>
    /// Orders two entries by their ModelDataResourceInfo keys alone and ignores the metadata, so
    /// two entries with equal keys compare as 0 whatever their metadata. Its signature matches
    /// Comparison&lt;T&gt;, so it can be passed to List.Sort for the entry lists returned below.
    /// </summary>
    internal static int CompareModelDataResourceEntries(KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata> x, KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata> y)
    {
        ModelDataResourceInfo key = x.Key;
        ModelDataResourceInfo value = y.Key;
        return key.CompareTo(value);
    }

    /// <summary>
    /// The record's first 8 bytes hold the value from GCHandle.ToIntPtr; it is rebuilt into a
    /// handle and its target cast to Exception. If the target is some other type, the cast throws
    /// InvalidCastException; a null target comes back as null.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Exception GetExceptionFromHandle(OpaqueRecord8J* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (Exception)gCHandle.Target;
    }

    /// <summary>
    /// Does the same read as GetExceptionFromHandle, with the same cast and the same failure on a
    /// wrong target type.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Exception ReadExceptionHandle(OpaqueRecord8J* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (Exception)gCHandle.Target;
    }

    /// <summary>
    /// Replaces the target of the handle already stored in the record; the record must hold a live
    /// handle, because the slot is not allocated here. The record pointer is returned so the call
    /// can be nested.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8J* SetExceptionHandleTarget(OpaqueRecord8J* handle, Exception value)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Target = value;
        return handle;
    }

    /// <summary>
    /// Frees the handle and then writes 0 into the slot. After that, any Get or Free on the same
    /// record passes a zero IntPtr to GCHandle.FromIntPtr, which throws, so each handle must be
    /// freed exactly once.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeExceptionHandle(OpaqueRecord8J* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Reads the map the handle currently targets; the dictionary is returned by reference, so
    /// changes made by the caller are seen by every other reader of the same handle.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Dictionary<ModelDataResourceId, string> GetResourceIdNameMap(OpaqueRecord8G* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (Dictionary<ModelDataResourceId, string>)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal unsafe static Dictionary<ModelDataResourceId, string> ReadResourceIdNameMap(OpaqueRecord8G* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (Dictionary<ModelDataResourceId, string>)gCHandle.Target;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeResourceIdNameMapHandle(OpaqueRecord8G* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Returns the string the handle targets; the cast throws if the target is not a string.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static string GetStringHandleTarget(OpaqueRecord8K* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (string)gCHandle.Target;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8K* SetStringHandleTarget(OpaqueRecord8K* handle, string value)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Target = value;
        return handle;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeStringHandle(OpaqueRecord8K* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// The list is shared through the handle, not copied; sorting it, for example with
    /// CompareModelDataResourceEntries, changes the order every later reader sees.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static List<KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata>> GetModelResourceEntries(OpaqueRecord8I* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (List<KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata>>)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal unsafe static List<KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata>> ReadModelResourceEntries(OpaqueRecord8I* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (List<KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata>>)gCHandle.Target;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeModelResourceEntriesHandle(OpaqueRecord8I* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Returns the token held by the handle, or null while the handle still has the empty target
    /// set by AllocateModelAccessTokenHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ModelDataAccessToken GetModelAccessToken(OpaqueRecord8C* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (ModelDataAccessToken)gCHandle.Target;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8C* SetModelAccessToken(OpaqueRecord8C* handle, ModelDataAccessToken value)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Target = value;
        return handle;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeModelAccessTokenHandle(OpaqueRecord8C* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// GCHandle.Alloc(null) creates a normal handle with no target, and its IntPtr is stored as a
    /// 64-bit value in the record's first slot. Expected order per record: Allocate, then Set, any
    /// number of Get calls, then one Free. Calling this again on a live record overwrites the slot
    /// and loses the earlier handle, which can then never be freed.
    /// </summary>
    [SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8C* AllocateModelAccessTokenHandle(OpaqueRecord8C* handle)
    {
        GCHandle gCHandle = GCHandle.Alloc(null);
        *(long*)handle = GCHandle.ToIntPtr(gCHandle).ToInt64();
        return handle;
    }

    /// <summary>
    /// Returns the client the handle targets; there is no Allocate or Set for this record here, so
    /// the slot must already hold a live handle.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ModelServiceClient GetModelServiceClient(OpaqueRecord8E* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (ModelServiceClient)gCHandle.Target;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeModelServiceClientHandle(OpaqueRecord8E* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Moves count elements of 16 bytes each; for example count 3 moves 48 bytes. Because memmove
    /// is used, the source and destination ranges may overlap. The boolean argument is ignored.
    /// </summary>
    internal static unsafe void CopyBlocks16(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool unused)
    {
        memmove(toObj, fromObj, count * 16);
    }

    internal static unsafe void DisposeBufferBlock(ulong count, void* buffer)
    {
    }

    /// <summary>
    /// Same move with 4-byte elements: count 10 moves 40 bytes.
    /// </summary>
    internal static unsafe void CopyBlocks4(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool unused)
    {
        memmove(toObj, fromObj, count * 4);
    }

    /// <summary>
    /// Compares the first 8 bytes of the two blocks and returns true only when they differ; blocks
    /// whose leading values match count as equal even if later bytes differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreHandlesDifferent(std.NativeBlock50* _Left, std.NativeBlock50* _Right)
    {
        return ((*(long*)_Left == *(long*)_Right) ? true : false) == false;
    }

    internal static unsafe void DumpObjectState(CObject* obj, CDumpContext* dc)
    {
    }

    internal static unsafe void ValidateObjectState(CObject* obj)
    {
    }

    internal static unsafe void SerializeObjectState(CObject* obj, CArchive* ar)
    {
    }

    internal static unsafe void DeleteMemory(void* p)
    {
        delete(p);
    }

    /// <summary>
    /// One specific HRESULT value is raised as a memory exception through AfxThrowMemoryException;
    /// any other value, including success codes, goes to AfxThrowOleException. The caller should
    /// check the value first, since this method always tries to throw.
    /// </summary>
    internal static void ThrowOnHResult(int hr)
    {
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    /// <summary>
    /// Sets tr to null so the next EnsureReadPermissionUpdatesAccumulator call runs bft's companion
    /// setup, bfq, again; the accessor is not read.
    /// </summary>
    internal static unsafe void ClearReadPermissionUpdatesAccumulator(namespace_useReadServerPermissionUpdatesTaskCostAccumulator.accessedBy_useReadServerPermissionUpdatesTaskCostAccumulator* accessor)
    {
        tr = null;
    }

    /// <summary>
    /// Runs bfq only while tr is null.
    /// </summary>
    internal static unsafe void EnsureReadPermissionUpdatesAccumulator()
    {
        if (tr == null)
        {
            bfq();
        }
    }

    /// <summary>
    /// The task argument is not read; the result comes from bft alone.
    /// </summary>
    internal static unsafe CostAccumulator* GetReadPermissionUpdatesCostAccumulator(ReadServerPermissionUpdatesTask* task)
    {
        return bft();
    }

    /// <summary>
    /// Reads the pointer stored in the handle's first slot and, if it is non-null, runs cma on it
    /// and then deletes its 96 bytes. The slot is zeroed in both cases, so a second call finds null
    /// and does nothing.
    /// </summary>
    internal static unsafe void DisposePermissionsUpdates(ChannelHandle* handle)
    {
        PermissionsUpdates* ptr = *(PermissionsUpdates**)handle;
        if (ptr != null)
        {
            cma(ptr);
            delete(ptr, 96ul);
        }
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Returns the version object the handle targets; the cast throws on a target of another type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ModelVersion GetModelVersion(OpaqueRecord8B* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (ModelVersion)gCHandle.Target;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8B* SetModelVersion(OpaqueRecord8B* handle, ModelVersion value)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Target = value;
        return handle;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeModelVersionHandle(OpaqueRecord8B* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Follows the same Allocate, Set, Get, Free order as the access token handle: the new handle
    /// has no target until SetModelVersion is called.
    /// </summary>
    [SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8B* AllocateModelVersionHandle(OpaqueRecord8B* handle)
    {
        GCHandle gCHandle = GCHandle.Alloc(null);
        *(long*)handle = GCHandle.ToIntPtr(gCHandle).ToInt64();
        return handle;
    }

    /// <summary>
    /// Returns the callback wrapper the handle targets.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static CentralLockedCallBackWrapper GetCentralLockedCallback(OpaqueRecord8F* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (CentralLockedCallBackWrapper)gCHandle.Target;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8F* SetCentralLockedCallback(OpaqueRecord8F* handle, CentralLockedCallBackWrapper value)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Target = value;
        return handle;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeCentralLockedCallbackHandle(OpaqueRecord8F* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Stores a new empty handle in the slot; SetCentralLockedCallback must run before
    /// GetCentralLockedCallback returns anything but null.
    /// </summary>
    [SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8F* AllocateCentralLockedCallbackHandle(OpaqueRecord8F* handle)
    {
        GCHandle gCHandle = GCHandle.Alloc(null);
        *(long*)handle = GCHandle.ToIntPtr(gCHandle).ToInt64();
        return handle;
    }

    /// <summary>
    /// Returns the session token the handle targets.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ServiceModelSessionToken GetSessionToken(OpaqueRecord8D* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (ServiceModelSessionToken)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal unsafe static ServiceModelSessionToken ReadSessionToken(OpaqueRecord8D* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (ServiceModelSessionToken)gCHandle.Target;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8D* SetSessionToken(OpaqueRecord8D* handle, ServiceModelSessionToken value)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Target = value;
        return handle;
    }

    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeSessionTokenHandle(OpaqueRecord8D* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Creates the empty handle that SetSessionToken later fills; the order is Allocate, Set, Get,
    /// then Free.
    /// </summary>
    [SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static OpaqueRecord8D* AllocateSessionTokenHandle(OpaqueRecord8D* handle)
    {
        GCHandle gCHandle = GCHandle.Alloc(null);
        *(long*)handle = GCHandle.ToIntPtr(gCHandle).ToInt64();
        return handle;
    }

    /// <summary>
    /// Reinterprets the server revision as a PermissionsRevision and passes it to cmb; the memory
    /// itself is not freed here.
    /// </summary>
    internal static unsafe void DisposePermissionsRevision(ServerPermissionsRevision* revision)
    {
        cmb((PermissionsRevision*)revision);
    }

    /// <summary>
    /// Same reinterpretation for the constructs, passed to cme without freeing the memory.
    /// </summary>
    internal static unsafe void DisposePermissionsRevisionConstructs(ServerPermissionsRevisionConstructs* constructs)
    {
        cme((PermissionsRevisionConstructs*)constructs);
    }

    internal static unsafe void* GetRefCountTypeInfo(std._Ref_count_base* refCount, type_info* typeInfo)
    {
        return null;
    }

    internal static unsafe void DestroyRefCountBase(std._Ref_count_base* refCount)
    {
    }

    internal static unsafe void PrepareDataKeyAccess(ServerModelAccessProvider* provider, DataKey* dataKey, DataIdentifier* dataId)
    {
    }

    /// <summary>
    /// Only the data identifier reaches cmk; the sequence argument is not read.
    /// </summary>
    internal static unsafe void ReleaseDataIdentifier(ServerModelDataWriteSequence* sequence, DataIdentifier* dataId)
    {
        cmk(dataId);
    }

    internal static unsafe void ValidateBaseVersion(ServerModelAccessProvider* provider, VersionNumber* baseVersionNumber, EpisodeGUID* baseEpisodeGUID)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanAccessBaseVersion(ServerModelAccessProvider* provider, VersionNumber* baseVersionNumber, EpisodeGUID* baseEpisodeGUID)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanAccessBaseVersion(ServerModelAccessProvider* provider, ModelPath* modelPath, VersionNumber* baseVersionNumber, EpisodeGUID* baseEpisodeGUID)
    {
        return false;
    }

    /// <summary>
    /// Runs cmg on the states and returns the same pointer; the provider, version and episode
    /// arguments are not read.
    /// </summary>
    internal static unsafe WorksharingModelStates* ReleaseWorksharingModelStates(ServerModelAccessProvider* provider, WorksharingModelStates* states, VersionNumber* baseVersionNumber, EpisodeGUID* baseEpisodeGUID)
    {
        cmg(states);
        return states;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsModelAccessible(ServerModelAccessProvider* provider)
    {
        return false;
    }

    /// <summary>
    /// Passes the observer to cmp as its PermissionsCacheUpdatedObserver base view.
    /// </summary>
    internal static unsafe void DisposePermissionsCacheObserver(d.PermissionsCacheUpdatedObserverImpl* observer)
    {
        cmp((PermissionsCacheUpdatedObserver*)observer);
    }

    /// <summary>
    /// Same slot pattern as DisposePermissionsUpdates: cms cleans up, then 112 bytes are deleted,
    /// and the slot is zeroed even when it was already null.
    /// </summary>
    internal static unsafe void DisposeCheckoutElementUpdates(LockHandle* handle)
    {
        CheckoutElementPermissionUpdates* ptr = *(CheckoutElementPermissionUpdates**)handle;
        if (ptr != null)
        {
            cms(ptr);
            delete(ptr, 112ul);
        }
        *(long*)handle = 0L;
    }

    /// <summary>
    /// cmt cleans up, then 104 bytes are deleted; the zeroed slot makes a repeated call do nothing.
    /// </summary>
    internal static unsafe void DisposeGrantDenyUpdates(CursorHandle* handle)
    {
        GrantDenyRequestsPermissionsUpdates* ptr = *(GrantDenyRequestsPermissionsUpdates**)handle;
        if (ptr != null)
        {
            cmt(ptr);
            delete(ptr, 104ul);
        }
        *(long*)handle = 0L;
    }

    /// <summary>
    /// cmu cleans up, then 112 bytes are deleted, and the slot is zeroed afterwards.
    /// </summary>
    internal static unsafe void DisposeCheckoutRelinquishUpdates(EventHandle* handle)
    {
        CheckoutAndRelinquishWorksetsPermissionsUpdates* ptr = *(CheckoutAndRelinquishWorksetsPermissionsUpdates**)handle;
        if (ptr != null)
        {
            cmu(ptr);
            delete(ptr, 112ul);
        }
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Unlike the other Dispose methods, the pointer is not deleted here; it is handed to bib with
    /// the flag 1, and the slot is zeroed afterwards.
    /// </summary>
    internal static unsafe void DisposeWriteSequenceHandle(SpanHandle* handle)
    {
        ServerModelDataWriteSequence* ptr = *(ServerModelDataWriteSequence**)handle;
        if (ptr != null)
        {
            bib(ptr, 1u);
        }
        *(long*)handle = 0L;
    }

    /// <summary>
    /// bks cleans up the read sequence, then 80 bytes are deleted, and the slot is zeroed.
    /// </summary>
    internal static unsafe void DisposeReadSequenceHandle(GroupHandle* handle)
    {
        ServerModelDataReadSequence* ptr = *(ServerModelDataReadSequence**)handle;
        if (ptr != null)
        {
            bks(ptr);
            delete(ptr, 80ul);
        }
        *(long*)handle = 0L;
    }

    internal static unsafe void ReleaseEntryBuffer(CrsTypes.CrsRecordJ* buffer)
    {
    }

    /// <summary>
    /// Passes all three pointers straight through to bif.
    /// </summary>
    internal static unsafe void ResolveModelLocation(ServerModelAccessProvider* _Obj, ModelResolvableLocation* location, GUIDvalue* guid)
    {
        bif(_Obj, location, guid);
    }

    /// <summary>
    /// The callback is passed as a pointer to a pointer; it is dereferenced once so bca receives
    /// the callback pointer itself.
    /// </summary>
    internal static unsafe void ForwardReadLockedCallback(ReadServerModelDataTask* _Obj, ModelSessionToken* sessionToken, ICentralLockedCallback** callback)
    {
        bca(_Obj, sessionToken, *callback);
    }

    /// <summary>
    /// Same forwarding for write tasks, through brc.
    /// </summary>
    internal static unsafe void ForwardWriteLockedCallback(WriteServerModelDataTask* _Obj, ModelSessionToken* sessionToken, ICentralLockedCallback** callback)
    {
        brc(_Obj, sessionToken, *callback);
    }

    /// <summary>
    /// Same forwarding for permission update tasks, through bfy.
    /// </summary>
    internal static unsafe void ForwardPermissionLockedCallback(ReadServerPermissionUpdatesTask* _Obj, ModelSessionToken* sessionToken, ICentralLockedCallback** callback)
    {
        bfy(_Obj, sessionToken, *callback);
    }

    /// <summary>
    /// Reinterprets the block as a StdRecordF and passes it to bnn.
    /// </summary>
    internal static unsafe void ForwardStdHandle(std.NativeBlock64* block)
    {
        bnn((std.StdRecordF*)block);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasPendingData(ServerDataStream* stream)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasPendingFileData(ServerModelDataFileStream* stream)
    {
        return false;
    }

    internal static unsafe ulong GetReadSequenceCount(ServerModelDataReadSequence* sequence)
    {
        return 0uL;
    }

    internal static unsafe void ReleaseSequenceBuffer(CrsTypes.CrsRecordI* buffer)
    {
    }

    /// <summary>
    /// A zero slot means nothing is held and the call returns without work. Otherwise the record is
    /// first cleaned up through ReleaseStdIl, then the raw value goes to cln, and the slot is
    /// zeroed so a second call does nothing.
    /// </summary>
    internal static unsafe void ReleaseSequenceHandle(CrsTypes.CrsRecordC* handle)
    {
        long pointer = *(long*)handle;
        if ((pointer != 0L) ? true : false)
        {
            long target = pointer;
            ReleaseStdIl((std.StdRecordO*)target);
            cln(*(long*)handle);
            *(long*)handle = 0L;
        }
    }

    /// <summary>
    /// The same address is passed to bpz twice, as two different pointer types.
    /// </summary>
    internal static unsafe void ReleaseStdIl(std.StdRecordO* record)
    {
        bpz((std.NativeBlock23*)record, (io*)record);
    }

    internal static unsafe void ResetWriteSequence(ServerModelDataWriteSequence* sequence)
    {
    }

    internal static unsafe void CloseWriteSequence(ServerModelDataWriteSequence* sequence)
    {
    }

    /// <summary>
    /// Sets ajg to null so the next EnsureWriteDataAccumulator call runs bqu again.
    /// </summary>
    internal static unsafe void ClearWriteDataAccumulator(namespace_useWriteServerModelDataTaskCostAccumulator.accessedBy_useWriteServerModelDataTaskCostAccumulator* accessor)
    {
        ajg = null;
    }

    /// <summary>
    /// Calls bqu only while ajg is null.
    /// </summary>
    internal static unsafe void EnsureWriteDataAccumulator()
    {
        if (ajg == null)
        {
            bqu();
        }
    }

    /// <summary>
    /// Returns bqx's result; the task is not read.
    /// </summary>
    internal static unsafe CostAccumulator* GetWriteCostAccumulator(WriteServerModelDataTask* task)
    {
        return bqx();
    }

    /// <summary>
    /// brh is called first to combine the key and identifier, and its result becomes brg's third
    /// argument. The write action passed is Commit; ReplaceModelDataResource differs only in
    /// passing Preserve.
    /// </summary>
    internal static unsafe void AddModelDataResource(WriteServerModelDataTask* task, DataKey* dataKey, DataIdentifier* dataId, AString* localFilePath, AString* dataFileName)
    {
        brg(task, dataKey, brh(dataKey, dataId), localFilePath, dataFileName, ModelDataResourceWriteAction.Commit);
    }

    /// <summary>
    /// Identical to AddModelDataResource except that brg receives
    /// ModelDataResourceWriteAction.Preserve.
    /// </summary>
    internal static unsafe void ReplaceModelDataResource(WriteServerModelDataTask* task, DataKey* dataKey, DataIdentifier* dataId, AString* localFilePath, AString* dataFileName)
    {
        brg(task, dataKey, brh(dataKey, dataId), localFilePath, dataFileName, ModelDataResourceWriteAction.Preserve);
    }

    /// <summary>
    /// Any exception from FileInfo, such as a missing file or a malformed path, leaves the result
    /// at 0, so a failed lookup cannot be told apart from an empty file. The task argument is not
    /// used.
    /// </summary>
    internal static unsafe long GetFileLength(WriteServerModelDataTask* task, string filepath)
    {
        long result = 0L;
        try
        {
            result = new System.IO.FileInfo(filepath).Length;
        }
        catch (Exception)
        {
        }
        return result;
    }

    /// <summary>
    /// Returns the record list the handle targets, shared by reference.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe List<ModelWriteDataRecord> GetWriteDataRecords(OpaqueRecord8H* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (List<ModelWriteDataRecord>)gCHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe List<ModelWriteDataRecord> ReadWriteDataRecords(OpaqueRecord8H* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (List<ModelWriteDataRecord>)gCHandle.Target;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, so each record-list handle must be freed once.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeWriteDataRecordsHandle(OpaqueRecord8H* handle)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gCHandle.Free();
        *(long*)handle = 0L;
    }

    internal static unsafe void DisposeBlock(ulong count, void* buffer)
    {
    }

    /// <summary>
    /// Moves count elements of 8 bytes each: count 4 moves 32 bytes, and overlapping ranges are
    /// allowed by memmove.
    /// </summary>
    internal static unsafe void CopyBlocks8(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool unused)
    {
        memmove(toObj, fromObj, count * 8);
    }

    /// <summary>
    /// The byte count is count times 8, for example 5 gives 40, and it is passed to bsf as both the
    /// destination size and the source size.
    /// </summary>
    internal static unsafe void CopyBlocksChecked(void* toObj, void* fromObj, ulong count)
    {
        ulong byteCount = count * 8;
        bsf(toObj, byteCount, fromObj, byteCount);
    }

    /// <summary>
    /// Builds the element id from two parts of the same native id: cpb supplies the value for
    /// OriginalElementId, and cpe, then coy, then cre, then the Guid-returning ConvertNativeId
    /// overload produce the Guid wrapped in GUIDValue.
    /// </summary>
    internal static unsafe ElementPermissionId ConvertNativeId(InvariantElementId* nativeInvElemId)
    {
        OriginalElementId originalElementId = new OriginalElementId(cpb(nativeInvElemId));
        Guid guid = ConvertNativeId(cre(coy(cpe(nativeInvElemId))));
        GUIDValue gUIDValue = new GUIDValue(guid);
        return new ElementPermissionId(gUIDValue, originalElementId);
    }

    /// <summary>
    /// The partition GUID goes through cpt and cre before becoming a Guid, which is wrapped in
    /// GUIDValue and then in WorksetPermissionId.
    /// </summary>
    internal static unsafe WorksetPermissionId ConvertNativeId(PartitionGUID* nativePartitionGUID)
    {
        Guid guid = ConvertNativeId(cre(cpt(nativePartitionGUID)));
        GUIDValue gUIDValue = new GUIDValue(guid);
        return new WorksetPermissionId(gUIDValue);
    }

    /// <summary>
    /// The request GUID goes through cpw and cre, and the resulting Guid is wrapped in GUIDValue
    /// and then in PermissionRequestId.
    /// </summary>
    internal static unsafe PermissionRequestId ConvertNativeId(RequestGUID* nativeReqId)
    {
        Guid guid = ConvertNativeId(cre(cpw(nativeReqId)));
        GUIDValue gUIDValue = new GUIDValue(guid);
        return new PermissionRequestId(gUIDValue);
    }

    /// <summary>
    /// The episode GUID goes through coy and cre, and the resulting Guid is wrapped in GUIDValue
    /// and then in EpisodeGuid.
    /// </summary>
    internal static unsafe EpisodeGuid ConvertNativeId(EpisodeGUID* episodeGUID)
    {
        Guid guid = ConvertNativeId(cre(coy(episodeGUID)));
        GUIDValue gUIDValue = new GUIDValue(guid);
        return new EpisodeGuid(gUIDValue);
    }

    /// <summary>
    /// The first 4 bytes of the key type are read as an int. For example 14 maps to EpisodeData and
    /// 17 to PermissionStack. Values 13, 16, anything above 17 and any negative value fall through
    /// to Unknown, the same result as 0.
    /// </summary>
    internal static unsafe ModelDataResourceType MapDataKeyType(DataKeyType* dataKeyType)
    {
        switch (*(int*)dataKeyType)
        {
            case 0:
                return ModelDataResourceType.Unknown;
            case 1:
                return ModelDataResourceType.ModelHistory;
            case 2:
                return ModelDataResourceType.ModelInformation;
            case 3:
                return ModelDataResourceType.Levels;
            case 4:
                return ModelDataResourceType.ViewGridSymbol;
            case 5:
                return ModelDataResourceType.Links;
            case 6:
                return ModelDataResourceType.ViewReference;
            case 7:
                return ModelDataResourceType.PartitionsAndStacks;
            case 8:
                return ModelDataResourceType.ElementPropertiesHeader;
            case 9:
                return ModelDataResourceType.ElementProperties;
            case 10:
                return ModelDataResourceType.Result;
            case 11:
                return ModelDataResourceType.ResultHeader;
            case 12:
                return ModelDataResourceType.EpisodePermissions;
            case 14:
                return ModelDataResourceType.EpisodeData;
            case 15:
                return ModelDataResourceType.GenericVersionData;
            case 17:
                return ModelDataResourceType.PermissionStack;
            default:
                return ModelDataResourceType.Unknown;
        }
    }

    /// <summary>
    /// DateTime.Subtract works on raw ticks and ignores Kind, so a local-time input is treated as
    /// if it were UTC. There are 10,000,000 ticks per second, and integer division drops the
    /// fraction. For example 1970-01-02 00:00:01.9 UTC gives 86,401.
    /// </summary>
    internal static long ToUnixTimestamp(DateTime managedDateTime)
    {
        DateTime value = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan timeSpan = managedDateTime.Subtract(value);
        return (long)((ulong)timeSpan.Ticks / 10000000uL);
    }
}
