// Stand-in for the model server's native client core and the C runtime compiled into part 176: the Module1 members its interop calls.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model;

internal partial class Module1
{
    // C runtime: the module's exit lists and the lock guarding them.
    internal static unsafe delegate*<void>* bam;
    internal static unsafe delegate*<void>* baq;
    internal static ulong ban;
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;
    private static object exitLock;
    private static int exitLockCount;

    // Native core: the lazily made cost accumulators of the read, permission-read and write tasks.
    internal static unsafe CostAccumulator* re;
    internal static unsafe CostAccumulator* tr;
    internal static unsafe CostAccumulator* ajg;

    /// <summary>
    /// Unlike the Windows EncodePointer, which scrambles the pointer with a per-process secret,
    /// this stub returns the pointer unchanged.
    /// </summary>
    internal static unsafe void* EncodePointer(void* pointer) => pointer;

    internal static bool cjf() => exitLock != null;

    internal static void cjg()
    {
        if (exitLock == null)
        {
            exitLock = new object();
            exitLockCount = 0;
        }
        exitLockCount++;
    }

    internal static void cjh()
    {
        if (--exitLockCount == 0)
        {
            exitLock = null;
        }
    }

    internal static void cjj() => Monitor.Enter(exitLock);

    internal static void cji() => Monitor.Exit(exitLock);

    /// <summary>Appends a function to the module's exit list; -1 when the list is not set up or full.</summary>
    internal static unsafe int _atexit_m(delegate*<void> function)
    {
        if (bam == null || (ulong)(baq - bam) >= ban)
        {
            return -1;
        }
        *baq = function;
        baq++;
        return 0;
    }

    internal static void baz()
    {
    }

    internal static unsafe void* memmove(void* destination, void* source, ulong count)
    {
        Buffer.MemoryCopy(source, destination, count, count);
        return destination;
    }

    /// <summary>memmove_s: 0 on success, 22 (EINVAL) for a null pointer, 34 (ERANGE) when the source does not fit.</summary>
    internal static unsafe int bsf(void* destination, ulong destinationSize, void* source, ulong count)
    {
        if (count == 0)
        {
            return 0;
        }
        if (destination == null || source == null)
        {
            return 22;
        }
        if (count > destinationSize)
        {
            return 34;
        }
        memmove(destination, source, count);
        return 0;
    }

    internal static unsafe void delete(void* memory) => NativeMemory.Free(memory);

    internal static unsafe void delete(void* memory, ulong size) => NativeMemory.Free(memory);

    internal static unsafe void cln(long memory) => NativeMemory.Free((void*)memory);

    /// <summary>
    /// MFC's AfxThrowMemoryException throws a CMemoryException; this stub throws the managed
    /// OutOfMemoryException instead.
    /// </summary>
    internal static void AfxThrowMemoryException() => throw new OutOfMemoryException();

    /// <summary>
    /// MFC's AfxThrowOleException throws a COleException carrying the HRESULT; this stub throws a
    /// COMException with that HRESULT and no message.
    /// </summary>
    internal static void AfxThrowOleException(int hr) => throw new COMException(null, hr);

    /// <summary>
    /// The stub allocates one zeroed byte whatever the accumulator's real size is.
    /// </summary>
    private static unsafe CostAccumulator* NewAccumulator() => (CostAccumulator*)NativeMemory.AllocZeroed(1);

    internal static unsafe void bbq() => re = NewAccumulator();

    internal static unsafe void bfq() => tr = NewAccumulator();

    internal static unsafe void bqu() => ajg = NewAccumulator();

    internal static unsafe CostAccumulator* bbt()
    {
        EnsureReadModelDataAccumulator();
        return re;
    }

    internal static unsafe CostAccumulator* bft()
    {
        EnsureReadPermissionUpdatesAccumulator();
        return tr;
    }

    internal static unsafe CostAccumulator* bqx()
    {
        EnsureWriteDataAccumulator();
        return ajg;
    }

    // Destructors of opaque native objects: nothing managed to release.
    internal static unsafe void clw(CSingleLock* singleLock) { }
    internal static unsafe void ckq(Singleton* singleton) { }
    internal static unsafe void cma(PermissionsUpdates* updates) { }
    internal static unsafe void cmb(PermissionsRevision* revision) { }
    internal static unsafe void cme(PermissionsRevisionConstructs* constructs) { }
    internal static unsafe void cmg(WorksharingModelStates* states) { }
    internal static unsafe void cmk(DataIdentifier* dataId) { }
    internal static unsafe void cmp(PermissionsCacheUpdatedObserver* observer) { }
    internal static unsafe void cms(CheckoutElementPermissionUpdates* updates) { }
    internal static unsafe void cmt(GrantDenyRequestsPermissionsUpdates* updates) { }
    internal static unsafe void cmu(CheckoutAndRelinquishWorksetsPermissionsUpdates* updates) { }
    internal static unsafe void bks(ServerModelDataReadSequence* sequence) { }
    internal static unsafe void bpz(std.NativeBlock23* block, io* stream) { }
    internal static unsafe void bnn(std.StdRecordF* record) { }
    internal static unsafe void ReleaseAString(AString* instance) { }
    internal static unsafe void ReleaseDataKey(DataKey* instance) { }
    internal static unsafe void ReleaseDataIdentifier(DataIdentifier* instance) => cmk(instance);

    /// <summary>Scalar deleting destructor: bit 0 of the flags frees the object's memory.</summary>
    internal static unsafe void bib(ServerModelDataWriteSequence* sequence, uint flags)
    {
        if ((flags & 1) != 0)
        {
            NativeMemory.Free(sequence);
        }
    }

    // Calls into the server tasks; the stand-in server keeps no task state.
    internal static unsafe void bif(ServerModelAccessProvider* provider, ModelResolvableLocation* location, GUIDvalue* guid) { }
    internal static unsafe void bca(ReadServerModelDataTask* task, ModelSessionToken* sessionToken, ICentralLockedCallback* callback) { }
    internal static unsafe void brc(WriteServerModelDataTask* task, ModelSessionToken* sessionToken, ICentralLockedCallback* callback) { }
    internal static unsafe void bfy(ReadServerPermissionUpdatesTask* task, ModelSessionToken* sessionToken, ICentralLockedCallback* callback) { }
    internal static unsafe void brg(WriteServerModelDataTask* task, DataKey* dataKey, DataKey* resourceKey, AString* localFilePath, AString* dataFileName, ModelDataResourceWriteAction action) { }

    internal static unsafe DataKey* brh(DataKey* dataKey, DataIdentifier* dataId) => dataKey;

    // Id getters: each returns the value stored in the native id.
    internal static unsafe long cpb(InvariantElementId* id) => id->originalElementId;
    internal static unsafe EpisodeGUID* cpe(InvariantElementId* id) => &id->episode;
    internal static unsafe GUIDvalue* coy(EpisodeGUID* episode) => &episode->value;
    internal static unsafe GUIDvalue* cpt(PartitionGUID* partition) => &partition->value;
    internal static unsafe GUIDvalue* cpw(RequestGUID* request) => &request->value;
    internal static unsafe _GUID* cre(GUIDvalue* value) => &value->guid;

    internal static unsafe Guid ConvertNativeId(_GUID* guid) => guid->value;
}
