// Stand-in for the CAD host's native core compiled into part 170: the native functions its proxies, weak references and converters call, on a small tracked heap.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal unsafe partial class Module1
{
    private static readonly HashSet<nint> s_live = new();

    /// <summary>operator new: a zeroed block that stays live until it is deleted.</summary>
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

    /// <summary>The unsized operator delete.</summary>
    internal static void operator_delete(void* p) => delete(p, 0);

    internal static bool isLive(void* p)
    {
        lock (s_live) return p != null && s_live.Contains((nint)p);
    }

    // Weak links: a link holds its target's address and resolves to it while the target is live.
    internal static ReferenceableClass* ReferenceableClass_getReferenceable(ReferenceableClass* p) => p;
    internal static void ProxyLink_Ctor(ProxyLink* link, ReferenceableClass* target) => link->Target = target;
    internal static void* ProxyLink_get(ProxyLink* link) => isLive(link->Target) ? link->Target : null;

    // The weak pointers' deleting destructors: free the link when bit 1 of flags is set.
    internal static void* CellWeakPointer_scalarDeletingDtor(CellWeakPointer* p, uint flags) => deleteWeak(p, flags);
    internal static void* CreaseWeakPointer_scalarDeletingDtor(CreaseWeakPointer* p, uint flags) => deleteWeak(p, flags);
    internal static void* EditorWeakPointer_scalarDeletingDtor(EditorWeakPointer* p, uint flags) => deleteWeak(p, flags);
    internal static void* VertexWeakPointer_scalarDeletingDtor(VertexWeakPointer* p, uint flags) => deleteWeak(p, flags);

    private static void* deleteWeak(void* p, uint flags)
    {
        if ((flags & 1u) != 0u) delete(p, (ulong)sizeof(ProxyLink));
        return p;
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

    /// <summary>The host's hospice for objects finalized off the main thread; no host runs here, so there is none.</summary>
    internal static Hospicable* ThisDll_getHospice() => null;

    internal static DiscardedObjectsHospice* Hospicable_getDiscardedObjectsHospice(Hospicable* h) => (DiscardedObjectsHospice*)h;

    /// <summary>Whether a finalizer may free native objects itself: the stand-in core is always loaded.</summary>
    internal static bool ThisDll_isOkToDirectlyDestroyOwnedUnmanagedObjects() => true;

    // Hand a pointer to the hospice for the host to free; reached only when a hospice exists.
    internal static void DiscardedObjectsHospice_transferSSE(DiscardedObjectsHospice* h, SlabShapeEditor* p) { }
    internal static void DiscardedObjectsHospice_transferSlabShapeCrease(DiscardedObjectsHospice* h, SlabShapeCrease* p) { }
    internal static void DiscardedObjectsHospice_transferSlabShapeVertex(DiscardedObjectsHospice* h, SlabShapeVertex* p) { }
    internal static void DiscardedObjectsHospice_transferAnalyticalPropertiesCell(DiscardedObjectsHospice* h, AnalyticalPropertiesCell* p) { }

    // Clear the model's reference to an object about to be freed: there is no model database here.
    internal static void SlabShapeEditor_NullOutSlabShapeRefInRevitDb(SlabShapeEditor* p) { }
    internal static void SlabShapeCrease_NullOutSlabShapeRefInRevitDb(SlabShapeCrease* p) { }
    internal static void SlabShapeVertex_NullOutSlabShapeRefInRevitDb(SlabShapeVertex* p) { }
    internal static void AnalyticalPropertiesCell_NullOutCellRefInRevitDb(AnalyticalPropertiesCell* p) { }

    // Destructors (these opaque stand-ins hold nothing to tear down) and the unsized deletes of the Delete*/Release* helpers.
    internal static void kxb(SlabShapeCrease* p) { }
    internal static void kxd(SlabShapeVertex* p) { }
    internal static void kwi(CompoundStructure* p) { }
    internal static void kxe(WallPlacementPostProcessingServiceData* p) { }
    internal static void kxf(WallSweepInfo* p) { }
    internal static void jqi(std.cff* p) { }
    internal static void kwh(void* p) => operator_delete(p);
    internal static void kvb(void* p) => operator_delete(p);

    // Native values to the proxies that view them (a null pointer gives a null proxy).
    internal static void jgm(WallSweepInfo* nativeObj, ref WallSweepInfoProxy managedObj)
    {
        managedObj = nativeObj == null ? null : new WallSweepInfoProxy(nativeObj, false);
    }

    internal static void jkk(IntersectingElementData* nativeObj, ref IntersectingElementDataProxy managedObj)
    {
        managedObj = nativeObj == null ? null : new IntersectingElementDataProxy(nativeObj, false);
    }

    /// <summary>The transform data a stored handle value addresses.</summary>
    internal static GTransformStack.GTransformData* kxs(long value) => (GTransformStack.GTransformData*)value;

    /// <summary>Copy-constructs a boxed value from another.</summary>
    internal static void movCopyCreate(NativeBoxData* value, NativeBoxData* source) => *value = *source;

    /// <summary>A boxed value's destructor: eight plain bytes, nothing to release.</summary>
    internal static void movCopy(NativeBoxData* value) { }

    /// <summary>An exception_ptr's destructor: no native exception objects exist here to release.</summary>
    internal static void __ExceptionPtrDestroy(std.exception_ptr* p) { }

    // The slab shape editor: plainness, entity types by id, and edits of its points and creases.
    internal static bool SlabShapeEditor_isPlain(SlabShapeEditor* editor) => editor->Plain;

    /// <summary>Sets or clears the plain shape; 0 for success.</summary>
    internal static int SlabShapeEditor_setPlain(SlabShapeEditor* editor, bool plain)
    {
        editor->Plain = plain;
        return 0;
    }

    internal static SlabShapeEditor.EntityType SlabShapeEditor_getEntityType(SlabShapeEditor* editor, int entityId) =>
        entityId >= 0 && entityId < editor->EntityCount ? editor->Entities[entityId] : SlabShapeEditor.EntityType.ENTITY__NONE;

    /// <summary>Offsets an entity of the shape, which leaves the slab no longer plain; 0 for success, 1 for an unknown entity.</summary>
    internal static int SlabShapeEditor_modifySubElement(SlabShapeEditor* editor, int entityId, double offset, bool commit)
    {
        if (SlabShapeEditor_getEntityType(editor, entityId) == SlabShapeEditor.EntityType.ENTITY__NONE) return 1;
        editor->Plain = false;
        return 0;
    }

    /// <summary>A crease's curve: the stand-in editor keeps no crease geometry.</summary>
    internal static void* SlabShapeEditor_getCreaseCurve(SlabShapeEditor* editor, int creaseId) => null;

    // A crease's or vertex's editor and entity id.
    internal static SlabShapeEditor* SlabShapeCrease_getEditor(SlabShapeCrease* crease) => crease->Editor;
    internal static int SlabShapeCrease_getId(SlabShapeCrease* crease) => crease->Id;
    internal static int SlabShapeVertex_getId(SlabShapeVertex* vertex) => vertex->Id;
}
