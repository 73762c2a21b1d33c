// Stand-in for the CAD host's native core compiled into part 016: Functions, the native helpers its proxies call unqualified.
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy;

internal static unsafe partial class Functions
{
    internal static void delete(void* p, ulong size) => global::Module1.delete(p, size);

    /// <summary>The unsized operator delete.</summary>
    internal static void delete(void* p) => global::Module1.delete(p, 0);

    /// <summary>The host's garbage collector and its hospice for objects finalized off the main thread; no host runs here, so there is none.</summary>
    internal static DiscardedObjectsHospiceHolder* get_GarbageCollector() => null;

    internal static DiscardedObjectsHospice* Hospice(DiscardedObjectsHospiceHolder* collector) => (DiscardedObjectsHospice*)collector;

    /// <summary>Whether a finalizer may free native objects itself: the stand-in core is always loaded.</summary>
    internal static bool IsHandleCreated() => true;

    // Hand a pointer to the hospice for the host to free; reached only when a collector exists.
    internal static void DiscardAnnotationCleanupImageData(DiscardedObjectsHospice* hospice, AnnotationCleanupImageData* p) { }
    internal static void DiscardAnnotationCleanupOptions(DiscardedObjectsHospice* hospice, AnnotationCleanupOptions* p) { }
    internal static void DiscardAnnotationCleanupResult(DiscardedObjectsHospice* hospice, AnnotationCleanupResult* p) { }
    internal static void DiscardAnnotationCleanupResultsStore(DiscardedObjectsHospice* hospice, AnnotationCleanupResultsStore* p) { }
    internal static void DiscardAreaBasedLoadBoundaryLineDataAccessor(DiscardedObjectsHospice* hospice, AreaBasedLoadBoundaryLineDataAccessor* p) { }
    internal static void DiscardAnnotationMultipleAlignmentHelper(DiscardedObjectsHospice* hospice, AnnotationMultipleAlignmentHelper* p) { }

    // Destructors of the owned native objects: these opaque stand-ins hold nothing to tear down.
    internal static void delete_AnnotationCleanupImageData(AnnotationCleanupImageData* p) { }
    internal static void delete_AnnotationCleanupOptions(AnnotationCleanupOptions* p) { }
    internal static void delete_AnnotationCleanupResult(AnnotationCleanupResult* p) { }
    internal static void delete_AnnotationCleanupResultsStore(AnnotationCleanupResultsStore* p) { }
    internal static void delete_AreaBasedLoadBoundaryLineDataAccessor(AreaBasedLoadBoundaryLineDataAccessor* p) { }
    internal static void delete_AnnotationMultipleAlignmentHelper(AnnotationMultipleAlignmentHelper* p) { }

    /// <summary>A weak pointer's deleting destructor: frees it when bit 1 of flags is set.</summary>
    internal static void* delete_WeakPointer(void* weakPtr, uint flags)
    {
        if ((flags & 1u) != 0u) delete(weakPtr, (ulong)sizeof(ProxyLink));
        return weakPtr;
    }

    /// <summary>The weak link's target while it is still live, else null.</summary>
    internal static void* get_PtrToNative(ProxyLink* link) => global::Module1.isLive(link->Target) ? link->Target : null;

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
