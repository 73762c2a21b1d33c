// Stand-in for the CAD host's native core compiled into part 131: the native functions its proxies and weak pointers call, on a small tracked heap.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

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

    /// <summary>operator delete; freeing a block that is not live is a heap fault.</summary>
    internal static void delete(void* p)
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

    /// <summary>A new weak link to <paramref name="target"/>.</summary>
    internal static ProxyLink* newProxyLink(void* target)
    {
        ProxyLink* link = (ProxyLink*)@new((ulong)sizeof(ProxyLink));
        link->Target = target;
        return link;
    }

    /// <summary>The weak link's target while it is still live, else null.</summary>
    internal static void* fsa(ProxyLink* link) => isLive(link->Target) ? link->Target : null;

    // The weak pointers' deleting destructors: free the link when bit 1 of flags is set.
    internal static void* fbk(GeolocationJsonRecordHandle* p, uint flags) => deleteWeak(p, flags);
    internal static void* fbl(GeolocationBoundingBoxHandle* p, uint flags) => deleteWeak(p, flags);
    internal static void* fbm(GeographicalCoordinateHandle* p, uint flags) => deleteWeak(p, flags);
    internal static void* fbn(GeolocationDataHandle* p, uint flags) => deleteWeak(p, flags);

    private static void* deleteWeak(void* p, uint flags)
    {
        if ((flags & 1u) != 0u) delete(p);
        return p;
    }

    // Destructors (these opaque stand-ins hold nothing to tear down) and operator delete of the owned objects.
    internal static void fqv(GeographicalCoordinate* p) { }
    internal static void fqr(GeographicalCoordinate* p) => delete(p);
    internal static void fqj(GeolocationBoundingBox* p) { }
    internal static void fqi(GeolocationBoundingBox* p) => delete(p);
    internal static void fpv(GeolocationJsonRecord* p) { }
    internal static void fpu(GeolocationJsonRecord* p) => delete(p);
    internal static void GeolocationData_destruct(GeolocationData* p) { }
    internal static void GeolocationData_delete(GeolocationData* p) => delete(p);

    /// <summary>The host's discarded-objects hospice holder; no host runs here, so there is none.</summary>
    internal static DiscardedObjectsHospiceHolder* fuy() => null;

    internal static DiscardedObjectsHospice* frl(DiscardedObjectsHospiceHolder* holder) => (DiscardedObjectsHospice*)holder;

    /// <summary>Whether a finalizer may free native objects itself: the stand-in core is always loaded.</summary>
    internal static bool fux() => true;

    // Hand a pointer to the hospice for the host to free; reached only when a holder exists.
    internal static void evn(DiscardedObjectsHospice* hospice, GeographicalCoordinate* p) { }
    internal static void evx(DiscardedObjectsHospice* hospice, GeolocationBoundingBox* p) { }
    internal static void ewb(DiscardedObjectsHospice* hospice, GeolocationJsonRecord* p) { }
    internal static void GeolocationData_discard(DiscardedObjectsHospice* hospice, GeolocationData* p) { }

    // New native geolocations, owned by the proxy that asks for them.
    internal static BasicGeolocation* eqq() => (BasicGeolocation*)@new((ulong)sizeof(BasicGeolocation));
    internal static DerivedGeolocation* ere() => (DerivedGeolocation*)@new((ulong)sizeof(DerivedGeolocation));
    internal static EngineeringGeolocation* erj() => (EngineeringGeolocation*)@new((ulong)sizeof(EngineeringGeolocation));
}
