// Stand-in for the CAD host's native core compiled into part 175: the native functions its proxies and helpers call.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Structure;

internal partial class Module1
{
    // The native heap. Live blocks are kept by address so that a release can be seen to have happened.
    internal static readonly HashSet<nint> LiveBlocks = new HashSet<nint>();

    internal static unsafe void* @new(ulong size)
    {
        // This stub hands back a zeroed block, unlike C++ operator new, which leaves the new
        // memory uninitialized, so code run here can find zeros that it would not find in the
        // host.
        void* p = NativeMemory.AllocZeroed((nuint)size);
        lock (LiveBlocks) LiveBlocks.Add((nint)p);
        return p;
    }

    internal static unsafe void delete(void* p, ulong size) => Free(p);

    internal static unsafe bool IsLive(void* p) { lock (LiveBlocks) return LiveBlocks.Contains((nint)p); }

    private static unsafe void Free(void* p)
    {
        if (p == null) return;
        lock (LiveBlocks) LiveBlocks.Remove((nint)p);
        NativeMemory.Free(p);
    }

    // Unsized frees of the native heap.
    internal static unsafe void mhl(void* p) => Free(p);
    internal static unsafe void mhy(void* p) => Free(p);
    internal static unsafe void mia(void* p) => Free(p);
    internal static unsafe void miy(void* p) => Free(p);
    internal static unsafe void miz(void* p) => Free(p);
    internal static unsafe void mji(void* p) => Free(p);
    internal static unsafe void SafeDeleteCurveLoop(void* p) => Free(p);
    internal static unsafe void SafeDeleteRebarShapeEdge(void* p) => Free(p);
    internal static unsafe void SafeDeleteRebarShapeMultiplanarDefinition(void* p) => Free(p);
    internal static unsafe void SafeDeleteRebarShapeVertex(void* p) => Free(p);
    internal static unsafe void SafeDeleteRebarSpliceGeometry(void* p) => Free(p);
    internal static unsafe void SafeDeleteRebarSpliceOptions(void* p) => Free(p);
    internal static unsafe void SafeDeleteRebarSpliceRules(void* p) => Free(p);
    internal static unsafe void SafeDeleteSpliceInfo(void* p) => Free(p);
    internal static unsafe void freeIRebarInterface(void* p) => Free(p);
    internal static unsafe void freeRebarContainerItem(void* p) => Free(p);
    internal static unsafe void freeRebarContainerParameterManager(void* p) => Free(p);
    internal static unsafe void freeRebarCurvesData(void* p) => Free(p);
    internal static unsafe void freeRebarHostData(void* p) => Free(p);
    internal static unsafe void freeRebarUpdateCurvesData(void* p) => Free(p);
    internal static unsafe void freeReinforcementData(void* p) => Free(p);
    internal static unsafe void freeReinforcementRoundingManager(void* p) => Free(p);

    // Destructors: a stand-in object owns nothing inside it, so there is nothing to tear down.
    internal static unsafe void CurveLoop_CurveLoop_Destructor(void* p) { }
    internal static unsafe void FabricRoundingManager_FabricRoundingManager_Destructor(void* p) { }
    internal static unsafe void RebarConstraint_RebarConstraint_Destructor(void* p) { }
    internal static unsafe void RebarConstraintsManager_RebarConstraintsManager_Destructor(void* p) { }
    internal static unsafe void RebarCrankOverridableParameters_RebarCrankOverridableParameters_Destructor(void* p) { }
    internal static unsafe void RebarHandleNameData_RebarHandleNameData_Destructor(void* p) { }
    internal static unsafe void RebarHandlePositionData_RebarHandlePositionData_Destructor(void* p) { }
    internal static unsafe void RebarHandlesData_RebarHandlesData_Destructor(void* p) { }
    internal static unsafe void RebarRoundingManager_RebarRoundingManager_Destructor(void* p) { }
    internal static unsafe void RebarShapeDrivenAccessor_RebarShapeDrivenAccessor_Destructor(void* p) { }
    internal static unsafe void RebarShapeEdge_RebarShapeEdge_Destructor(void* p) { }
    internal static unsafe void RebarShapeMultiplanarDefinition_RebarShapeMultiplanarDefinition_Destructor(void* p) { }
    internal static unsafe void RebarShapeVertex_RebarShapeVertex_Destructor(void* p) { }
    internal static unsafe void RebarSpliceByRulesResult_RebarSpliceByRulesResult_Destructor(void* p) { }
    internal static unsafe void RebarSpliceGeometry_RebarSpliceGeometry_Destructor(void* p) { }
    internal static unsafe void RebarSpliceOptions_RebarSpliceOptions_Destructor(void* p) { }
    internal static unsafe void RebarSpliceRules_RebarSpliceRules_Destructor(void* p) { }
    internal static unsafe void RebarTrimExtendData_RebarTrimExtendData_Destructor(void* p) { }
    internal static unsafe void ReinforcementAbbreviationTag_ReinforcementAbbreviationTag_Destructor(void* p) { }
    internal static unsafe void SpliceInfo_SpliceInfo_Destructor(void* p) { }
    internal static unsafe void deleteAllocsInRebarCrankOverridableParameters(void* p) { }
    internal static unsafe void deleteIRebarInterface(void* p) { }
    internal static unsafe void deleteRebarContainerItem(void* p) { }
    internal static unsafe void deleteRebarContainerParameterManager(void* p) { }
    internal static unsafe void deleteRebarCurvesData(void* p) { }
    internal static unsafe void deleteRebarFreeFormAccessor(void* p) { }
    internal static unsafe void deleteRebarHostData(void* p) { }
    internal static unsafe void deleteRebarUpdateCurvesData(void* p) { }
    internal static unsafe void deleteReinforcementData(void* p) { }
    internal static unsafe void deleteReinforcementRoundingManager(void* p) { }
    internal static unsafe void mjg(void* p) { }
    internal static unsafe void mjh(void* p) { }
    internal static unsafe void mus(void* p) { }
    internal static unsafe void muz(void* p) { }
    internal static unsafe void mwk(void* p) { }
    internal static unsafe void mwr(void* p) { }
    internal static unsafe void nkm(void* p) { }
    internal static unsafe void npq(void* p) { }
    internal static unsafe void nsc(void* p) { }
    internal static unsafe void nsu(void* p) { }
    internal static unsafe void nuq(void* p) { }
    internal static unsafe void ocw(void* p) { }
    internal static unsafe void oiu(void* p) { }

    // Constructors of native objects from managed arguments: a fresh block of the size their release frees.
    internal static unsafe BarTerminationsData* isd(DocumentProxy document) => (BarTerminationsData*)@new(80);
    internal static unsafe BarTypeDiameterOptions* ixs(RebarBarTypeProxy barType = null) => (BarTypeDiameterOptions*)@new(40);
    internal static unsafe RebarShapeTerminationsData* jfn(DocumentProxy document) => (RebarShapeTerminationsData*)@new(64);
    internal static unsafe RebarSpliceGeometry* jfs(XYZProxy origin, XYZProxy normal) => (RebarSpliceGeometry*)@new(56);
    internal static unsafe RebarSpliceOptions* jfv(DocumentProxy document, ElementIdProxy spliceTypeId, RebarSplicePositionProxy position) => (RebarSpliceOptions*)@new(32);

    // Weak links: an 8-byte block holding the address of the object it leads to.
    internal static unsafe ReferenceableClass* mom(ReferenceableClass* p) => p;
    internal static unsafe void mon(ProxyLink* link, ReferenceableClass* target) => *(void**)link = target;
    internal static unsafe void* mof(ProxyLink* link) => link == null ? null : *(void**)link;
    internal static unsafe void* getRealProxy(ProxyLink* link) => mof(link);
    internal static unsafe void validateManagedInstance(void* p) { }
    internal static unsafe void validateNativeInstance(void* p) { }
    // A link's deleting destructor: bit 0 of flags frees the link; the object it leads to stays.
    private static unsafe void DeleteLink(void* link, uint flags) { if ((flags & 1) != 0) Free(link); }
    internal static unsafe void jvd(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void jve(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void jvf(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void jvg(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void jvh(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void jvi(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void jvj(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void jvk(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void weakpointer_RebarContainerItem_Delete(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void weakpointer_RebarContainerParameterManager_Delete(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void weakpointer_RebarFreeFormAccessor_Delete(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void weakpointer_RebarHostData_Delete(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void weakpointer_RebarShapeDrivenAccessor_Delete(void* link, uint flags) => DeleteLink(link, flags);
    internal static unsafe void weakpointer_ReinforcementData_Delete(void* link, uint flags) => DeleteLink(link, flags);

    // The API context and its hospice for objects a finalizer may not free. No API context is open
    // here, so a finalizer frees directly (the destructor is forced).
    private static readonly List<nint> s_hospice = new List<nint>();
    internal static unsafe void* hospiceForCurrentAPIContext() => null;
    internal static unsafe void* ojr() => hospiceForCurrentAPIContext();
    internal static unsafe DiscardedObjectsHospice* getDiscardedObjectsHospice(void* context) => (DiscardedObjectsHospice*)context;
    internal static unsafe DiscardedObjectsHospice* mdq(void* context) => getDiscardedObjectsHospice(context);
    internal static bool destructorIsForced() => true;
    internal static bool ojq() => destructorIsForced();
    internal static unsafe void addNativeObjectToHospice(DiscardedObjectsHospice* hospice, void* p) { lock (s_hospice) s_hospice.Add((nint)p); }
    internal static unsafe void kaw(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);
    internal static unsafe void kbb(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);
    internal static unsafe void keg(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);
    internal static unsafe void kfp(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);
    internal static unsafe void kma(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);
    internal static unsafe void kmf(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);
    internal static unsafe void kmg(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);
    internal static unsafe void knc(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);
    internal static unsafe void kne(DiscardedObjectsHospice* h, void* p) => addNativeObjectToHospice(h, p);

    // Sets, buffers and strings held in an 8-byte slot.
    internal static unsafe void CopyNativeSet(NativeSetSlot* target, NativeSetSlot* source) => *(void**)target = *(void**)source;
    internal static unsafe void DestroyOwnedBuffer(NativeOwnedBuffer* buffer) { Free(*(void**)buffer); *(void**)buffer = null; }
    internal static unsafe void jsn(NativeOwnedBuffer* buffer) => DestroyOwnedBuffer(buffer);
    internal static unsafe char* olu(AString* s) => *(char**)s;
    // No critical section is entered in this build, so leaving one has nothing to undo.
    internal static void LeaveCriticalSection(long section) { }

    // A native face comes out as a proxy that borrows it; a null face gives no proxy.
    internal static unsafe void iyv(GFace* face, ref FaceProxy managed) => managed = face == null ? null : new FaceProxy(face);
}
