/*
 * Converts between managed proxy objects and native object pointers for the wall, floor, roof,
 * slab and related element families. ToNative methods write a native pointer into a
 * caller-supplied slot: the pointer comes from the proxy's accessor, or is zero when null is
 * allowed. Creator methods wrap a native pointer in a new proxy, and FromNative methods do the
 * reverse mapping with explicit ownership. The remaining helpers manage 64-bit handle slots:
 * zeroing them, taking or peeking at the stored pointer, tearing down native objects under a flags
 * word, and storing GCHandle values so native memory can refer to managed objects. Every slot is
 * read and written as a raw long, so each handle type is treated as one 8-byte word.
 */
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Architecture;
using Autodesk.Revit.Proxy.DB.Structure;
using Autodesk.Revit.Proxy.Exceptions;
using System;
using System.Runtime.InteropServices;

internal partial class Module1{
/// <summary>
/// Writes the native document pointer for managedObj into *nativeObj. A null proxy becomes a zero
/// pointer only when convParam asks for AllowNull, and any other option throws an
/// ArgumentNullExceptionProxy. With a null convParam nothing is written, so the slot keeps whatever
/// the caller put there.
/// </summary>
internal static unsafe void DocumentToNative(DocumentProxy managedObj, ControlledConstDocAccess** nativeObj, ManagedProxyToNativeParameter convParam)
{
// ReferenceEquals is used so that an overloaded == on the proxy type cannot affect the null test.
if (object.ReferenceEquals(managedObj, null)) {
if (convParam != null)
{
// Writing a zero long clears the whole 8-byte pointer slot, which the caller then sees as a null
// native pointer.
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
// The FunctionIdProxy names the converter that rejected the value, and convParam supplies the
// argument name and its text for the exception.
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIControlledConstDocAccessProxyTypeConverter.h", 37, "APIControlledConstDocAccessProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (ControlledConstDocAccess*)managedObj.getNativeObjectAsControlledConstDocAccess();
}
}
/// <summary>
/// Delegates the whole conversion to jgm with the same arguments.
/// </summary>
internal static unsafe void WallSweepInfoToManaged(WallSweepInfo* nativeObj, ref WallSweepInfoProxy managedObj)
{
jgm(nativeObj, ref managedObj);
}
/// <summary>
/// Follows the same null rules as DocumentToNative: AllowNull yields a zero pointer, any other
/// option throws, and a null convParam leaves the slot untouched. A non-null proxy supplies its
/// native pointer through its own accessor.
/// </summary>
internal static unsafe void WallSweepInfoToNative(WallSweepInfoProxy managedObj, WallSweepInfo** nativeObj, ManagedProxyToNativeParameter convParam)
{
// This test uses ==, so any operator overload on WallSweepInfoProxy takes part, unlike the
// ReferenceEquals form used for documents.
if (managedObj == null) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIWallSweepInfoProxyTypeConverter.h", 80, "APIWallSweepInfoProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (WallSweepInfo*)managedObj.getNativeObjectAsWallSweepInfo();
}
}
/// <summary>
/// Tears down a native CompoundStructure under a flags word and returns the same pointer. kwi
/// always runs first, and only when bit value 1 is set is the memory then released. That release
/// goes through kwh when bit value 4 is clear, or through a sized delete when it is set. Example:
/// flags 5 runs kwi then delete, flags 1 runs kwi then kwh, and flags 0 runs only kwi.
/// </summary>
internal static unsafe void* ReleaseCompoundStructure(CompoundStructure* h, uint flags)
{
kwi(h);
if ((flags & 1U) != 0U)
{
if ((flags & 4U) == 0U) { kwh(h); }
else { delete(h, 72UL); }
}
return h;
}
/// <summary>
/// Clears the 8-byte slot at h to zero and returns h so the call can be chained; a slot holding any
/// pointer reads 0 afterward. The other Zero...Handle helpers follow the same pattern.
/// </summary>
internal static unsafe cax* ZeroCaxHandle(cax* h)
{
*(long*)h = 0L;
return h;
}
/// <summary>
/// Maps a ContourSettingItemProxy to its native pointer with the same AllowNull and throw rules as
/// the other ToNative converters.
/// </summary>
internal static unsafe void ContourSettingItemToNative(ContourSettingItemProxy managedObj, ContourSettingItem** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (managedObj == null) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIContourSettingItemProxyTypeConverter.h", 76, "APIContourSettingItemProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (ContourSettingItem*)managedObj.getNativeObjectAsContourSettingItem();
}
}
/// <summary>
/// The proxy type here is ContourSettingProxy while the native target is ContourSettingCellBase,
/// and the pointer comes from the proxy's cell-base accessor.
/// </summary>
internal static unsafe void ContourSettingCellBaseToNative(ContourSettingProxy managedObj, ContourSettingCellBase** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (managedObj == null) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIContourSettingCellBaseProxyTypeConverter.h", 76, "APIContourSettingCellBaseProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (ContourSettingCellBase*)managedObj.getNativeObjectAsContourSettingCellBase();
}
}
/// <summary>
/// Creator functions like this wrap an existing native pointer in a new proxy and pass owned
/// straight through. The MarshalAs U1 attribute makes the bool travel as a single byte across the
/// native boundary. There is no null check, so a null pointer reaches the proxy constructor as is.
/// </summary>
internal static unsafe object ContourSettingProxy_ContourSettingCellBase_Creator(ContourSettingCellBase* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new ContourSettingProxy(pNativeObj, owned);
}
internal static unsafe object ContourSettingItemProxy_ContourSettingItem_Creator(ContourSettingItem* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new ContourSettingItemProxy(pNativeObj, owned);
}
internal static unsafe object CurtainSystemTypeProxy_CurtaSystemAttr_Creator(CurtaSystemAttr* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new CurtainSystemTypeProxy(pNativeObj, owned);
}
internal static unsafe object CurtainSystemBaseProxy_CurtaSystemBase_Creator(CurtaSystemBase* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
// The CurtaSystemBase pointer is cast to HostObj* because this proxy constructor is given the
// HostObj pointer type.
return new CurtainSystemBaseProxy((HostObj*)pNativeObj, owned);
}
internal static unsafe object CurtainSystemProxy_CurtaSystem_Creator(CurtaSystem* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new CurtainSystemProxy(pNativeObj, owned);
}
internal static unsafe object CurtainGridLineProxy_CurtainGridLine_Creator(CurtainGridLine* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new CurtainGridLineProxy(pNativeObj, owned);
}
internal static unsafe object DefaultDivideSettingsProxy_DefaultDivideSettings_Creator(DefaultDivideSettings* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new DefaultDivideSettingsProxy(pNativeObj, owned);
}
internal static unsafe object DisableAnalyticalModelCBProxy_DisableAnalyticalModelCB_Creator(DisableAnalyticalModelCB* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new DisableAnalyticalModelCBProxy(pNativeObj, owned);
}
/// <summary>
/// Yields the Pick pointer from the const accessor. ReferenceToPick below differs only in using the
/// non-const accessor and its own function identifier.
/// </summary>
internal static unsafe void ReferenceToConstPick(ReferenceProxy managedObj, Pick** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (object.ReferenceEquals(managedObj, null)) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIPickProxyTypeConverter.h", 72, "APIPickProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (Pick*)managedObj.getNativeObjectAsConstPick();
}
}
internal static unsafe void ReferenceToPick(ReferenceProxy managedObj, Pick** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (object.ReferenceEquals(managedObj, null)) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIPickProxyTypeConverter.h", 91, "APIPickProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (Pick*)managedObj.getNativeObjectAsPick();
}
}
internal static unsafe object DividedSurfaceProxy_DividedSurface_Creator(DividedSurface* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new DividedSurfaceProxy(pNativeObj, owned);
}
internal static unsafe object SlabEdgeTypeProxy_EdgeSlabAttr_Creator(EdgeSlabAttr* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new SlabEdgeTypeProxy(pNativeObj, owned);
}
internal static unsafe aek* ZeroAekHandle(aek* h)
{
*(long*)h = 0L;
return h;
}
internal static unsafe object FaceToposolidProxy_FaceToposolid_Creator(FaceToposolid* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new FaceToposolidProxy(pNativeObj, owned);
}
internal static unsafe object FaceWallProxy_FaceWall_Creator(FaceWall* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new FaceWallProxy(pNativeObj, owned);
}
internal static unsafe object FasciaTypeProxy_FasciaAttr_Creator(FasciaAttr* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new FasciaTypeProxy(pNativeObj, owned);
}
/// <summary>
/// Maps FloorTypeProxy to the native FloorAttributes pointer;
/// FloorTypeProxy_FloorAttributes_Creator below performs the reverse direction.
/// </summary>
internal static unsafe void FloorTypeToNative(FloorTypeProxy managedObj, FloorAttributes** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (object.ReferenceEquals(managedObj, null)) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIFloorAttributesProxyTypeConverter.h", 76, "APIFloorAttributesProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (FloorAttributes*)managedObj.getNativeObjectAsFloorAttributes();
}
}
internal static unsafe object FloorTypeProxy_FloorAttributes_Creator(FloorAttributes* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new FloorTypeProxy(pNativeObj, owned);
}
/// <summary>
/// A null native pointer gives a null proxy. Any other pointer is wrapped with owned false, so the
/// proxy refers to the editor without taking responsibility for freeing it.
/// </summary>
internal static unsafe void SlabShapeEditorFromNative(SlabShapeEditor* nativeObj, ref SlabShapeEditorProxy managedObj)
{
if (nativeObj == null)
{
managedObj = null;
}
else
{
managedObj = new SlabShapeEditorProxy(nativeObj, false);
}
}
/// <summary>
/// The accessor result is stored without a cast, since it already has the SlabShapeEditor pointer
/// type.
/// </summary>
internal static unsafe void SlabShapeEditorToNative(SlabShapeEditorProxy managedObj, SlabShapeEditor** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (managedObj == null) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APISSEProxyTypeConverter.h", 72, "APISSEProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = managedObj.getNativeObjectAsSSE();
}
}
internal static unsafe object FloorProxy_Floor_Creator(Floor* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new FloorProxy(pNativeObj, owned);
}
internal static unsafe object GutterTypeProxy_GutterAttr_Creator(GutterAttr* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new GutterTypeProxy(pNativeObj, owned);
}
internal static unsafe object HostObjAttributesProxy_HostObjAttr_Creator(HostObjAttr* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new HostObjAttributesProxy(pNativeObj, owned);
}
/// <summary>
/// Maps any HostObjectProxy to its HostObj pointer, using ReferenceEquals for the null test as the
/// document converter does.
/// </summary>
internal static unsafe void HostObjectToNative(HostObjectProxy managedObj, HostObj** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (object.ReferenceEquals(managedObj, null)) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIHostObjProxyTypeConverter.h", 76, "APIHostObjProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (HostObj*)managedObj.getNativeObjectAsHostObj();
}
}
internal static unsafe object HostObjectProxy_HostObj_Creator(HostObj* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new HostObjectProxy(pNativeObj, owned);
}
/// <summary>
/// Uses the same non-owning mapping as SlabShapeEditorFromNative: null stays null, and any other
/// pointer is wrapped with owned false.
/// </summary>
internal static unsafe void WallPlacementDataFromNative(WallPlacementPostProcessingServiceData* nativeObj, ref WallPlacementPostProcessingServiceDataProxy managedObj)
{
if (nativeObj == null)
{
managedObj = null;
}
else
{
managedObj = new WallPlacementPostProcessingServiceDataProxy(nativeObj, false);
}
}
internal static unsafe void WallPlacementDataToNative(WallPlacementPostProcessingServiceDataProxy managedObj, WallPlacementPostProcessingServiceData** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (managedObj == null) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIWallPlacementPostProcessingServiceDataProxyTypeConverter.h", 72, "APIWallPlacementPostProcessingServiceDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (WallPlacementPostProcessingServiceData*)managedObj.getNativeObjectAsWallPlacementPostProcessingServiceData();
}
}
/// <summary>
/// Maps WallTypeProxy to WallType; WallTypeProxy_WallType_Creator near the end performs the reverse
/// direction.
/// </summary>
internal static unsafe void WallTypeToNative(WallTypeProxy managedObj, WallType** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (object.ReferenceEquals(managedObj, null)) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIWallTypeProxyTypeConverter.h", 76, "APIWallTypeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (WallType*)managedObj.getNativeObjectAsWallType();
}
}
/// <summary>
/// Reinterprets the handle pointer as std.cff* and hands it to jqi; no other work is done here.
/// </summary>
internal static unsafe void DisposeCbjHandle(std.cbj* h)
{
jqi((std.cff*)h);
}
/// <summary>
/// Calls the bridge creator's create method once per call and returns nothing.
/// </summary>
internal static void CreateWallPlacementBridge()
{
IWallPlacementPostProcessingServerBridgeCreator.create();
}
/// <summary>
/// Performs the same create call and returns h unchanged; h itself is neither read nor written.
/// </summary>
internal static unsafe am.IWallPlacementPostProcessingServerBridgeCreatorConstructor* CreateWallPlacementBridgeWithHandle(am.IWallPlacementPostProcessingServerBridgeCreatorConstructor* h)
{
IWallPlacementPostProcessingServerBridgeCreator.create();
return h;
}
internal static unsafe cbz* ZeroCbzHandle(cbz* h)
{
*(long*)h = 0L;
return h;
}
internal static unsafe object ElevationMarkerProxy_InteriorElev_Creator(InteriorElev* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new ElevationMarkerProxy(pNativeObj, owned);
}
/// <summary>
/// Delegates the whole conversion to jkk.
/// </summary>
internal static unsafe void IntersectingElementDataFromNative(IntersectingElementData* nativeObj, ref IntersectingElementDataProxy managedObj)
{
jkk(nativeObj, ref managedObj);
}
internal static unsafe object OpeningProxy_OpeningBase_Creator(OpeningBase* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new OpeningProxy(pNativeObj, owned);
}
internal static unsafe object FootPrintRoofProxy_ProfileRoof_Creator(ProfileRoof* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new FootPrintRoofProxy(pNativeObj, owned);
}
internal static unsafe object RoofTypeProxy_RoofAttributesBase_Creator(RoofAttributesBase* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new RoofTypeProxy(pNativeObj, owned);
}
internal static unsafe object RoofBaseProxy_RoofBase_Creator(RoofBase* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new RoofBaseProxy(pNativeObj, owned);
}
internal static unsafe object ExtrusionRoofProxy_Roof_Creator(Roof* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new ExtrusionRoofProxy(pNativeObj, owned);
}
internal static unsafe object SSEPointVisibilitySettingsProxy_SSEPointVisibilitySettings_Creator(SSEPointVisibilitySettings* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new SSEPointVisibilitySettingsProxy(pNativeObj, owned);
}
/// <summary>
/// Tears down a SlabShapeCrease: kxb always runs, and the memory goes to a sized delete only when
/// bit value 1 of flags is set. Unlike ReleaseCompoundStructure, bit value 4 plays no part here.
/// The pointer is returned in either case.
/// </summary>
internal static unsafe void* DeleteSlabShapeCrease(SlabShapeCrease* h, uint flags)
{
kxb(h);
if ((flags & 1U) != 0U)
{
delete(h, 32UL);
}
return h;
}
/// <summary>
/// Moves ownership out of the handle. A zero slot gives a null proxy; otherwise the pointer is
/// read, the slot is zeroed, and the proxy is built with owned true. Example: a slot holding
/// address A ends at 0, and the proxy owns A.
/// </summary>
internal static unsafe void SlabShapeCreaseFromNative(SlabShapeCreaseHandle* nativeObj, ref SlabShapeCreaseProxy managedObj)
{
ulong r = (ulong)(*(long*)nativeObj);
if (r == 0UL)
{
managedObj = null;
}
else
{
SlabShapeCrease* h = (SlabShapeCrease*)r;
*(long*)nativeObj = 0L;
managedObj = new SlabShapeCreaseProxy(h, true);
}
}
/// <summary>
/// Performs the same ownership transfer as SlabShapeCreaseFromNative, this time for vertices.
/// </summary>
internal static unsafe void SlabShapeVertexFromNative(SlabShapeVertexHandle* nativeObj, ref SlabShapeVertexProxy managedObj)
{
ulong r = (ulong)(*(long*)nativeObj);
if (r == 0UL)
{
managedObj = null;
}
else
{
SlabShapeVertex* h = (SlabShapeVertex*)r;
*(long*)nativeObj = 0L;
managedObj = new SlabShapeVertexProxy(h, true);
}
}
/// <summary>
/// Applies the usual null rules. The accessor result needs no cast because it is already a
/// SlabShapeVertex pointer.
/// </summary>
internal static unsafe void SlabShapeVertexToNative(SlabShapeVertexProxy managedObj, SlabShapeVertex** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (managedObj == null) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APISlabShapeVertexProxyTypeConverter.h", 72, "APISlabShapeVertexProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = managedObj.getNativeObjectAsSlabShapeVertex();
}
}
internal static unsafe ye* ZeroYeHandle(ye* h)
{
*(long*)h = 0L;
return h;
}
/// <summary>
/// Works like DeleteSlabShapeCrease but with kxd as the teardown call; ReleaseSlabShapeVertex uses
/// the same kxd-then-delete pair.
/// </summary>
internal static unsafe void* DeleteSlabShapeVertex(SlabShapeVertex* h, uint flags)
{
kxd(h);
if ((flags & 1U) != 0U)
{
delete(h, 32UL);
}
return h;
}
internal static unsafe object StructuralWallUsageFilterProxy_StructuralWallUsageFilter_Creator(StructuralWallUsageFilter* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new StructuralWallUsageFilterProxy(pNativeObj, owned);
}
internal static unsafe object HostedSweepTypeProxy_SweepHostAttr_Creator(SweepHostAttr* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new HostedSweepTypeProxy(pNativeObj, owned);
}
internal static unsafe object ToposolidProxy_Toposolid_Creator(Toposolid* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new ToposolidProxy(pNativeObj, owned);
}
internal static unsafe object ToposolidTypeProxy_ToposolidType_Creator(ToposolidType* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new ToposolidTypeProxy(pNativeObj, owned);
}
/// <summary>
/// Takes the VWall pointer from WallProxy's accessor; WallProxy_VWall_Creator below performs the
/// reverse direction.
/// </summary>
internal static unsafe void VWallToNative(WallProxy managedObj, VWall** nativeObj, ManagedProxyToNativeParameter convParam)
{
if (object.ReferenceEquals(managedObj, null)) {
if (convParam != null)
{
if (convParam.Option == ManagedProxyToNativeOption.AllowNull)
{
*(long*)nativeObj = 0L;
}
else
{
throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\HostObj\\HostObjDBAPI\\inc\\APIVWallProxyTypeConverter.h", 76, "APIVWallProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
}
}
}
else
{
*nativeObj = (VWall*)managedObj.getNativeObjectAsVWall();
}
}
internal static unsafe aok* ZeroAokHandle(aok* h)
{
*(long*)h = 0L;
return h;
}
internal static unsafe object WallProxy_VWall_Creator(VWall* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new WallProxy(pNativeObj, owned);
}
internal static unsafe object WallFoundationProxy_WallFoundation_Creator(WallFoundation* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new WallFoundationProxy(pNativeObj, owned);
}
internal static unsafe object WallFoundationTypeProxy_WallFoundationType_Creator(WallFoundationType* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new WallFoundationTypeProxy(pNativeObj, owned);
}
/// <summary>
/// kxe always runs, and the sized delete follows only when bit value 1 of flags is set.
/// </summary>
internal static unsafe void* DeleteWallPlacementData(WallPlacementPostProcessingServiceData* h, uint flags)
{
kxe(h);
if ((flags & 1U) != 0U)
{
delete(h, 48UL);
}
return h;
}
/// <summary>
/// Uses the same flag scheme as ReleaseCompoundStructure. kxf always runs, and bit value 1 requests
/// release. That release goes through kvb when bit value 4 is clear, or through a sized delete when
/// it is set.
/// </summary>
internal static unsafe void* DeleteWallSweepInfo(WallSweepInfo* h, uint flags)
{
kxf(h);
if ((flags & 1U) != 0U)
{
if ((flags & 4U) == 0U) { kvb(h); }
else { delete(h, 80UL); }
}
return h;
}
internal static unsafe object WallSweepProxy_WallSweep_Creator(WallSweep* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new WallSweepProxy(pNativeObj, owned);
}
internal static unsafe object WallTypeProxy_WallType_Creator(WallType* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
{
return new WallTypeProxy(pNativeObj, owned);
}
/// <summary>
/// Returns the stored pointer and zeroes the slot, so the slot no longer refers to the vertex.
/// PeekSlabShapeVertex reads the pointer without clearing it.
/// </summary>
internal static unsafe SlabShapeVertex* TakeSlabShapeVertex(SlabShapeVertexHandle* h)
{
long r = *(long*)h;
*(long*)h = 0L;
return (SlabShapeVertex*)r;
}
/// <summary>
/// Leaves the slot unchanged, so the handle still holds the pointer afterward.
/// </summary>
internal static unsafe SlabShapeVertex* PeekSlabShapeVertex(SlabShapeVertexHandle* h)
{
return (SlabShapeVertex*)(*(long*)h);
}
/// <summary>
/// Frees the vertex held in the slot, if there is one, and always leaves the slot at zero. A second
/// call therefore finds zero and does nothing.
/// </summary>
internal static unsafe void ReleaseSlabShapeVertex(SlabShapeVertexHandle* h)
{
SlabShapeVertex* r = (SlabShapeVertex*)(*(long*)h);
if (r != null) {
kxd(r);
// Performs the same teardown and sized delete as DeleteSlabShapeVertex called with flags 1.
delete(r, 32UL);
}
*(long*)h = 0L;
}
/// <summary>
/// Uses the same take semantics as TakeSlabShapeVertex: the pointer is returned and the slot is
/// left at zero.
/// </summary>
internal static unsafe SlabShapeCrease* TakeSlabShapeCrease(SlabShapeCreaseHandle* h)
{
long r = *(long*)h;
*(long*)h = 0L;
return (SlabShapeCrease*)r;
}
internal static unsafe SlabShapeCrease* PeekSlabShapeCrease(SlabShapeCreaseHandle* h)
{
return (SlabShapeCrease*)(*(long*)h);
}
/// <summary>
/// Applies the same take semantics to the Word64Slot093 slot that holds an IntersectingElementData
/// pointer.
/// </summary>
internal static unsafe IntersectingElementData* TakeIntersectingElementData(Word64Slot093* h)
{
long r = *(long*)h;
*(long*)h = 0L;
return (IntersectingElementData*)r;
}
internal static unsafe void ReleaseIntersectingElementData(Word64Slot093* h)
{
// Passes the stored pointer straight to the sized delete, then zeroes the slot.
delete((void*)(*(long*)h), 32UL);
*(long*)h = 0L;
}
/// <summary>
/// Stores p in the slot and returns h for chaining. Any pointer already there is overwritten
/// without being freed, so take or release it first when it must be freed.
/// </summary>
internal static unsafe Word64Slot093* SetIntersectingElementData(Word64Slot093* h, IntersectingElementData* p)
{
*(long*)h = (long)p;
return h;
}
internal static unsafe GTransformStack.GTransformData* GetGTransformData(cbz* h)
{
// Reads the 64-bit value in the slot, passes it to kxs, and treats the result as a GTransformData
// pointer; the slot is not changed.
return (GTransformStack.GTransformData*)kxs(*(long*)h);
}
/// <summary>
/// The body is empty, so disposing this handle type does no work.
/// </summary>
internal static unsafe void DisposeCepHandle(crs.cep* h)
{
}
/// <summary>
/// The slot holds a GCHandle stored as a 64-bit integer. The handle is rebuilt through IntPtr and
/// its target object is returned without freeing the handle.
/// </summary>
[global::System.Security.SecuritySafeCritical]
internal static unsafe object GetGCHandleTarget(GCHandleStruct* h)
{
GCHandle n = (GCHandle)new IntPtr(*(long*)h);
return n.Target;
}
/// <summary>
/// Frees the GCHandle in the slot, which lets the garbage collector reclaim the target if nothing
/// else refers to it. The slot is then zeroed so it no longer names a freed handle.
/// </summary>
[global::System.Security.SecurityCritical]
[global::System.Diagnostics.DebuggerStepThrough]
internal static unsafe void FreeGCHandle(GCHandleStruct* h)
{
GCHandle n = (GCHandle)new IntPtr(*(long*)h);
n.Free();
*(long*)h = 0L;
}
/// <summary>
/// Makes h refer to the same object as t by allocating a fresh handle for t's target. h and t end
/// up as two independent handles, and each needs its own FreeGCHandle. Any handle already in h is
/// overwritten, not freed.
/// </summary>
[global::System.Runtime.CompilerServices.SpecialName]
internal static unsafe GCHandleStruct* AssignGCHandle(GCHandleStruct* h, GCHandleStruct* t)
{
GCHandle r = (GCHandle)new IntPtr(*(long*)t);
IntPtr n = (IntPtr)GCHandle.Alloc(r.Target);
*(long*)h = n.ToInt64();
return h;
}
/// <summary>
/// GCHandle.Alloc without a type argument creates a Normal handle, which keeps r from being
/// collected until FreeGCHandle runs on this slot. The handle's integer value is stored and h is
/// returned.
/// </summary>
internal static unsafe GCHandleStruct* AllocGCHandle(GCHandleStruct* h, object r)
{
IntPtr n = (IntPtr)GCHandle.Alloc(r);
*(long*)h = n.ToInt64();
return h;
}
}
