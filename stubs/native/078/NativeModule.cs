// Stand-in for the CAD host's native core compiled into part 078: NativeModule, the native helpers its proxies and weak references call, on a small tracked heap.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

internal static unsafe class NativeModule
{
    private static readonly HashSet<nint> s_live = new();

    /// <summary>operator new: a zeroed block that stays live until it is deleted.</summary>
    internal static void* allocate(ulong size)
    {
        void* p = NativeMemory.AllocZeroed((nuint)Math.Max(size, 1UL));
        lock (s_live) s_live.Add((nint)p);
        return p;
    }

    /// <summary>Sized operator delete; freeing a block that is not live is a heap fault.</summary>
    internal static void delete(void* p, ulong size)
    {
        if (p == null) return;
        lock (s_live)
            if (!s_live.Remove((nint)p)) throw new InvalidOperationException("Heap fault: the block is not live.");
        NativeMemory.Free(p);
    }

    /// <summary>The unsized operator delete.</summary>
    internal static void deallocate(void* p) => delete(p, 0);

    internal static bool isLive(void* p)
    {
        lock (s_live) return p != null && s_live.Contains((nint)p);
    }

    /// <summary>A native object's destructor: these opaque stand-ins hold nothing to tear down.</summary>
    internal static void destruct(void* p) { }

    /// <summary>The host's discarded-objects hospice holder; no host runs here, so there is none.</summary>
    internal static DiscardedObjectsHospiceHolder* getDiscardedObjectsHospiceHolder() => null;

    internal static DiscardedObjectsHospice* getDiscardedObjectsHospice(DiscardedObjectsHospiceHolder* holder) => (DiscardedObjectsHospice*)holder;

    /// <summary>Hands a pointer to the hospice for the host to free; reached only when a holder exists.</summary>
    internal static void addDiscardedPointer(DiscardedObjectsHospice* hospice, void* p) { }

    /// <summary>Whether a finalizer may free native objects itself: the stand-in core is always loaded.</summary>
    internal static bool canReleaseOnFinalize() => true;

    /// <summary>The weak link's target while it is still live, else null.</summary>
    internal static void* getWeakAddress(ProxyLink* link) => isLive(link->Target) ? link->Target : null;

    /// <summary>A weak pointer's deleting destructor: frees it when bit 1 of flags is set.</summary>
    internal static void deleteWeakPtr(void* weakPtr, uint flags)
    {
        if ((flags & 1u) != 0u) delete(weakPtr, (ulong)sizeof(ProxyLink));
    }

    internal static void validateManagedInstance(void* weakPtr)
    {
        if (weakPtr == null)
            throw new InvalidObjectExceptionProxy(new FunctionIdProxy("ManagedWeakPointer.h", 0, "validateManagedInstance"), "The managed object is not valid.");
    }

    internal static void validateNativeInstance(void* p)
    {
        if (p == null)
            throw new InvalidObjectExceptionProxy(new FunctionIdProxy("ManagedWeakPointer.h", 0, "validateNativeInstance"), "The referenced object is not valid, possibly because it has been deleted from the database, or its creation was undone.");
    }
}
