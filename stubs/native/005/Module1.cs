// Stand-in for the CAD host's native core compiled into part 005: the native functions its proxies call, on a small tracked heap.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

internal unsafe partial class Module1
{
    private static readonly HashSet<nint> s_live = new();

    /// <summary>operator new: a zeroed block that stays live until <see cref="delete"/>.</summary>
    internal static void* @new(ulong size)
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

    internal static bool isLive(void* p)
    {
        lock (s_live) return p != null && s_live.Contains((nint)p);
    }

    /// <summary>The weak link's target while it is still live, else null.</summary>
    internal static void* ProxyLink_get(ProxyLink* link) => isLive(link->Target) ? link->Target : null;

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

    /// <summary>The weak pointer's deleting destructor: frees it when bit 1 of flags is set.</summary>
    internal static void* ibw(bzi* weakPtr, uint flags)
    {
        if ((flags & 1u) != 0u) delete(weakPtr, (ulong)sizeof(ProxyLink));
        return weakPtr;
    }

    /// <summary>ColumnAttachment's destructor: it holds nothing to tear down.</summary>
    internal static void iyp(ColumnAttachment* p) { }

    /// <summary>operator delete for a ColumnAttachment.</summary>
    internal static void iyk(ColumnAttachment* p) => delete(p, 0);

    /// <summary>The host's discarded-objects hospice holder; no host runs here, so there is none.</summary>
    internal static DiscardedObjectsHospiceHolder* ivc() => null;

    internal static DiscardedObjectsHospice* iuk(DiscardedObjectsHospiceHolder* holder) => (DiscardedObjectsHospice*)holder;

    /// <summary>Hands a pointer to the hospice for the host to free; reached only when a hospice exists.</summary>
    internal static void idi(DiscardedObjectsHospice* hospice, void* p) { }

    /// <summary>Whether a finalizer may free native objects itself: the stand-in core is always loaded.</summary>
    internal static bool iur() => true;

    /// <summary>The C runtime's _finite: nonzero for a finite value.</summary>
    internal static int _finite(double value) => double.IsFinite(value) ? 1 : 0;

    /// <summary>The placement reference's name.</summary>
    internal static AString* ivo(FamilyPointPlacementReference* p) => &p->Name;

    /// <summary>The string's characters.</summary>
    internal static char* isp(AString* s) => s->Chars;

    /// <summary>FamilyPointPlacementReference's destructor: frees its name.</summary>
    internal static void ivi(FamilyPointPlacementReference* p)
    {
        delete(p->Name.Chars, 0);
        p->Name.Chars = null;
    }
}
