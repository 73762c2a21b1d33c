// Stand-in for the CAD host's native core compiled into part 138: the native structs its glue points at. Opaque: nothing here holds fields.
internal struct ADocument { }
internal struct AFX_EXCEPTION_LINK { }
internal struct AFX_MSGMAP { }
internal struct AObject { }
internal struct APIDockableFrame { }
internal struct APIDockableFrameManager { }
internal struct APIDockablePaneData { }
internal struct APIDockableView { }
internal struct APIDropHandlerFirewall { }
internal struct APIPickFilter { }
internal struct APIStatus { }
internal struct ARuntimeClass { }
internal struct AString { }
internal struct AStringLessWithCase { }
internal struct ATaskDialog { }
internal struct ATaskDialogImpl { }
internal struct ATaskDialogObserver { }
internal struct AddressHolder { }
internal struct AllocatorTag { }
internal struct AllocatorWrapper { }
internal struct AtlStringBuffer { }
internal struct BlockTimer { }
internal struct BlockTimerCondition { }
internal struct BufferCursor { }
internal struct CArchive { }
internal struct CDataExchange { }
internal struct CDialog { }
internal struct CDumpContext { }
internal struct CFormView { }
internal struct CMFCRestoredTabInfo { }
internal struct CObject { }
/// <summary>
/// Empty here, unlike MFC's CRect, which derives from the Windows RECT and so carries four 32-bit
/// edges; sizeof gives 1 for this struct, not 16.
/// </summary>
internal struct CRect { }
internal struct CRuntimeClass { }
internal struct CView { }
internal struct CWnd { }
internal struct CentralFileCommunicationException { }
internal struct CentralModelAccessDeniedException { }
internal struct CentralModelAlreadyExistsException { }
internal struct CentralModelContentionException { }
internal struct CentralModelException { }
internal struct CentralModelHasNewVersionException { }
internal struct CentralModelIncompatibleException { }
internal struct CentralModelIncompatibleMergeException { }
internal struct CentralModelIncompatibleOverwrittenException { }
internal struct CentralModelIncompatibleRelinquishException { }
internal struct CentralModelIncompatibleRollbackException { }
internal struct CentralModelIncompatibleSTCWithoutSaveException { }
internal struct CentralModelIsOldVersionException { }
internal struct CentralModelMissingException { }
internal struct CentralModelVersionArchivedException { }
internal struct CentralModelVersionArchivedOnCheckoutElementsException { }
internal struct CentralModelVersionArchivedOnCheckoutWorksetsException { }
internal struct CheckoutElementsRequestTooLargeException { }
internal struct CommandWithSGO { }
internal struct ContextDependency { }
internal struct CopyableValue { }
internal struct DBView { }
internal struct DockablePaneDataHandle { }
internal struct DockablePaneDataHolder { }
internal struct DockablePaneDataPointer { }
internal struct DockablePaneIdHandle { }
internal struct DockablePaneInterop { }
internal struct DockablePaneInteropHandle { }
internal struct DockablePaneManager { }
internal struct DockablePaneProviderHandle { }
internal struct DoubleParameterValue { }
internal struct Editor { }
internal struct ElemPick { }
internal struct ElemPickArray { }
internal struct ElementIdSlot { }
internal struct ElementIterationOptions { }
internal struct EntryArray { }
internal struct EoaType { }
internal enum Err { CentralFileCommunicationError, CentralModelAccessDenied, CentralModelContention, CentralModelHasNewVersion, CentralModelIncompatibleOverwritten, CentralModelIsOldVersion, CentralModelMissing, CheckoutElementsRequestTooLarge, GeneralError, ModelAlreadyExists, ModelNameBreaksConvention, RevitServerCollaborationNotAvailable, RevitServerCommunicationError, RevitServerLowDiskSpace, RevitServerUnauthenticatedUser, RevitServerUnauthorized }
internal struct ExternalApplicationException { }
internal struct FailureMessage { }
internal struct FieldLocation { }
internal struct FixedRecord05 { }
internal struct FixedRecord06 { }
internal struct FixedRecord07 { }
internal struct FixedRecord09 { }
internal struct FixedRecord11 { }
internal struct FixedRecord112 { }
internal struct FixedRecord114 { }
internal struct FixedRecord116 { }
internal struct FixedRecord12 { }
internal struct FixedRecord124 { }
internal struct FixedRecord18 { }
internal struct FixedRecord22 { }
internal struct FixedRecord40 { }
internal struct FixedRecord44 { }
internal struct FixedRecord58 { }
internal struct FixedRecord59 { }
internal struct FixedRecord65 { }
internal struct FixedRecord73 { }
internal struct ForbidDocumentChangeSetter { }
internal struct GRepHolder { }
internal enum GTargetType { Nothing, Element, PointOnElement, Edge, Face, LinkedElement, Subelement }
internal struct GUIDvalue { }
internal struct HWND__ { }
internal struct HashAllocator { }
internal struct HolderValue { }
internal struct HwndSourceHandle { }
internal struct IDispatch { }
internal struct IPostCommandHandler { }
internal struct Int64Wrapper { }
internal struct InvalidExternalObjectException { }
internal struct ItemArray { }
internal struct IteratorState { }
internal struct KeyboardShortcut { }
internal struct LanguageSupport { }
internal struct ListHandle { }
internal struct MFCDlgView { }
internal struct MFCDoc { }
internal struct MFCDockableFrameHost { }
internal struct MFCFormView { }
internal struct ManagedHandle { }
internal struct ManifestHandle { }
internal struct ModScope { }
internal struct NativeCharPointer { }
internal struct NativePointerSlot { }
internal struct NullableSlot { }
internal struct NxSlot { }
internal struct ObserverHandle { }
internal struct ObserverId { }
internal struct OutdatedDirectlyOpenedCentralException { }
internal struct Pick { }
internal struct PickSlot { }
internal struct PickStatusManager { }
internal struct PointSnappingHelper { }
internal struct PointerAssignable { }
internal struct PrivateReferenceCount { }
internal struct ProxyLink { }
internal struct ProxyObject { }
internal struct PublicAPIMapsInitializer { }
internal struct ReferenceCount { }
internal struct RestoredPaneInfo { }
internal struct RestrictDocumentChangeSetter { }
internal struct RevitServerCollaborationNotAvailableNativeException { }
internal struct RevitServerCommunicationNativeException { }
internal struct RevitServerInternalNativeException { }
internal struct RevitServerLowDiskSpaceNativeException { }
internal struct RevitServerModelAlreadyExistsNativeException { }
internal struct RevitServerModelNameBreaksConventionNativeException { }
internal struct RevitServerNativeException { }
internal struct RevitServerUnauthenticatedUserNativeException { }
internal struct RevitServerUnauthorizedNativeException { }
internal struct SIMPrep { }
internal struct ServerModelCorruptedException { }
internal struct ShowButtonHandlerBase { }
internal struct SketchingHandleSlot { }
internal struct SketchingProperties { }
internal struct SlotPointer { }
internal struct SnapType { }
internal struct SnappingHandleSlot { }
internal struct SpecialParameterValue { }
internal struct StringHandle2 { }
internal struct StringIteratorHandle { }
internal struct SubPick { }
internal struct ThreadSafeReferenceCount { }
internal struct TransactionPhase { }
internal struct TransformSlot { }
internal struct UndoCommitPhaseCore { }
internal struct VectorHandle { }
internal struct VectorHandleAlt { }
/// <summary>
/// The Windows GUID is 16 bytes (one 32-bit, two 16-bit and eight 8-bit parts); this empty struct
/// keeps no identifier bits, so no two values differ.
/// </summary>
internal struct _GUID { }
/// <summary>
/// The Windows critical section holds lock state such as its owning thread and its lock and
/// recursion counts; this empty struct holds none of it.
/// </summary>
internal struct _RTL_CRITICAL_SECTION { }
internal struct __clr_placement_new_t { }
internal struct aar { }
internal struct aav { }
internal struct abb { }
internal struct abj { }
internal struct abs { }
internal struct abv { }
internal struct aeg { }
internal struct ajx { }
internal struct akf { }
internal struct awt { }
internal struct bab { }
internal struct bac { }
internal struct bai { }
internal struct bdo { }
internal struct bdx { }
internal struct bgx { }
internal struct bgy { }
internal struct bha { }
internal struct bhb { }
internal struct bku { }
internal struct chm { }
internal struct csj { }
internal struct dx { }
internal struct fw { }
internal struct fx { }
internal struct jf { }
internal struct jh { }
internal struct placeAirTerminalOnDuctOptionHelper { }
internal struct tagCREATESTRUCTW { }
/// <summary>
/// The Windows RECT holds four 32-bit edges (left, top, right, bottom), 16 bytes in all; this empty
/// struct has none of them, and sizeof gives 1.
/// </summary>
internal struct tagRECT { }
/// <summary>
/// The COM VARIANT carries a type tag and a value union; this empty struct carries neither.
/// </summary>
internal struct tagVARIANT { }
internal struct zy { }
namespace APIUIUnmanaged
{
    internal struct CustomOptionsPage { }
    internal struct DialogTemplate { }
}
namespace APIUnmanagedBoxes
{
    internal struct HandleBox { }
}
namespace ATL
{
    namespace ATLImplementationDetails
    {
        internal struct CAtlStringMgrStaticInitializer { }
        internal struct CImageStaticInitializer { }
    }
    internal struct AtlHandle { }
    internal struct AtlStringBuffer { }
    internal struct CAtlReleaseManagedClassFactories { }
    internal struct CAtlStringMgr { }
    internal struct CComBSTR { }
    internal struct CComCriticalSection { }
    internal struct CComVariant { }
    internal struct CFileTimeSpan { }
    internal struct CHandle { }
    namespace CImage
    {
        internal struct CInitGDIPlus { }
    }
    internal struct CNilStringData { }
    internal struct IAtlStringMgr { }
}
namespace AddInError
{
    internal enum ErrorType { AIE_IllegalAccessException, AIE_NoException, AIE_MissingSection, AIE_MissingAssemblyWithinFolder, AIE_ClassNotFoundException, AIE_InstantiationException, AIE_ClassCastException, AIE_BadClassName, AIE_NoManifestFile, AIE_MissingField, AIE_DuplicateId, AIE_InvocationTargetException, AIE_BadCancelHandling, AIE_UnsupportedAddIn, AIE_PossibleTextEncodingError, InvalidGraphicsContext, InvalidDataModificationOutsideTransaction, TransactionStatus, InvalidDataModificationForEvaluation, PerformanceWarning, InvalidOperation, UnexpectedException, ExpectedOutputGenerationFailure, ExternalResourceOutOfSync, UnsafeMethodCall, DynamoBackgroundThreadCommandEnqueueing, ServiceProviderRequestWhenTerminating, ZeroLengthCall }
}
namespace DiscardedObjectsHospice
{
    internal struct CriticalBlock { }
}
namespace EditorInteractionType
{
    internal enum Enum { }
}
namespace EventReturnCode
{
    internal enum Enum { }
}
namespace GTransformStack
{
    internal struct GTransformData { }
}
namespace Gdiplus
{
    internal struct GpPath { }
    internal struct GraphicsPath { }
}
namespace OnDetachedField
{
    internal struct OnDetachedFieldConcept { }
}
namespace PlacementScope1
{
    internal struct __clr_placement_new_t { }
}
namespace PlacementScope2
{
    internal struct __clr_placement_new_t { }
}
namespace PlacementScope3
{
    internal struct __clr_placement_new_t { }
}
namespace ProjectBrowserUtils
{
    internal struct SeletionOptions { }
}
internal struct ReferenceableClass
{
    internal struct ProxyHolder { }
}
namespace SlogData
{
    internal struct SessionID { }
}
namespace SlogRL
{
    internal struct DP { }
    internal struct Read { }
}
internal struct VoidHolder
{
    internal struct _Bxty { }
}
namespace ac
{
    internal struct __clr_placement_new_t { }
}
namespace ae
{
    internal struct __clr_placement_new_t { }
}
namespace ag
{
    internal struct __clr_placement_new_t { }
}
namespace ai
{
    internal struct __clr_placement_new_t { }
}
namespace aj
{
    internal struct __clr_placement_new_t { }
}
namespace al
{
    internal struct __clr_placement_new_t { }
}
namespace an
{
    internal struct __clr_placement_new_t { }
}
namespace aw
{
    internal struct __clr_placement_new_t { }
}
namespace ay
{
    internal struct __clr_placement_new_t { }
}
namespace az
{
    internal struct APITaskDialogWrapper { }
}
namespace be
{
    internal struct __clr_placement_new_t { }
}
namespace bf
{
    internal struct __clr_placement_new_t { }
}
namespace bh
{
    internal struct __clr_placement_new_t { }
}
namespace bi
{
    internal struct __clr_placement_new_t { }
}
namespace bk
{
    internal struct __clr_placement_new_t { }
}
namespace bn
{
    internal struct __clr_placement_new_t { }
}
namespace bq
{
    internal struct __clr_placement_new_t { }
}
namespace br
{
    internal struct __clr_placement_new_t { }
}
namespace bs
{
    internal struct __clr_placement_new_t { }
}
namespace bt
{
    internal struct __clr_placement_new_t { }
}
namespace bv
{
    internal struct PostCommandHandler { }
    internal struct __clr_placement_new_t { }
}
namespace bz
{
    namespace __l18
    {
        internal struct bjz { }
    }
}
namespace crs
{
    internal struct AfvAllocator { }
    internal struct AfvContainerSlot { }
    internal struct AllocatorHandle { }
    internal struct AllocatorRef { }
    internal struct Arena { }
    internal struct ArenaBuffer { }
    internal struct ContainerAllocator { }
    internal struct ContainerSlot { }
    internal struct DisposableBlock { }
    internal struct FileEntry { }
    internal struct FileRef { }
    internal struct ItemCollection { }
    internal struct ItemGroup { }
    internal struct ItemKey { }
    internal struct ItemRecord { }
    internal struct ItemSlot { }
    internal struct ItemWrapper { }
    internal struct ZeroedSlot { }
    internal struct bbe { }
    internal struct bci { }
    internal struct bcm { }
    internal struct bcs { }
    internal struct bdc { }
    internal struct bdj { }
    internal struct bdq { }
    internal struct js { }
    internal struct zd { }
}
namespace crs_impl
{
    internal struct ImplHolder { }
    internal struct azo { }
}
namespace d
{
    namespace __l2
    {
        internal struct IdentifierHandle { }
    }
}
namespace f
{
    internal struct __clr_placement_new_t { }
}
namespace g
{
    internal struct __clr_placement_new_t { }
}
namespace j
{
    internal struct IContextMenuCreatorInterfaceWrapperCreatorConstructor { }
    internal struct ICustomFieldEditPropertiesServerInterfaceWrapperCreatorConstructor { }
    internal struct IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IExtendedPropertiesUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IExternalDataManagerServerInterfaceWrapperCreatorConstructor { }
    internal struct IExternalResourceUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IFormaNotificationManagerCallbackInterfaceWrapperCreatorConstructor { }
    internal struct IFormaOperationServerInterfaceWrapperCreatorConstructor { }
    internal struct IFormaUIMLCallbackInterfaceWrapperCreatorConstructor { }
    internal struct IIFCEntityTreeUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IMacroManagerUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IManageLinkServerBaseInterfaceWrapperCreatorConstructor { }
    internal struct INumberingUICallbackInterfaceWrapperCreatorConstructor { }
    internal struct IParamDefExternalButtonUIProviderInterfaceWrapperCreatorConstructor { }
    internal struct IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IRevisionsOnSheetUIServerInterfaceWrapperCreatorConstructor { }
    internal struct ISiteLinkerUIServerInterfaceWrapperCreatorConstructor { }
    internal struct ISnappingServerInterfaceWrapperCreatorConstructor { }
    internal struct ITemporaryGraphicsHandlerInterfaceWrapperCreatorConstructor { }
    internal struct IViewSheetSetUIServerInterfaceWrapperCreatorConstructor { }
}
namespace q
{
    internal struct __clr_placement_new_t { }
}
namespace std
{
    internal struct AddressHolder { }
    internal struct AfvBlock { }
    internal struct AllocatorSource { }
    internal struct ArgPointerSlot { }
    internal struct ArgSlot { }
    internal struct ArgumentPack { }
    internal struct CharAllocator { }
    internal struct CharAllocatorHandle { }
    internal struct CharBufferHandle { }
    internal struct CharSequenceHandle { }
    internal struct CharStorageHandle { }
    internal struct ChuHolder { }
    internal struct CiyHolder { }
    internal struct ContextDependencyHandle { }
    internal struct DockablePaneDataHandle { }
    internal struct DockablePaneDataHolder { }
    internal struct DockablePaneDataPointer { }
    internal struct DockablePaneIdHandle { }
    internal struct DockablePaneInteropHandle { }
    internal struct ElementIdComparer { }
    internal struct ForwardedSlot { }
    internal struct HashAllocatorSource { }
    internal struct HashComparer { }
    internal struct HashComparerSource { }
    internal struct HashNodeSlot { }
    internal struct HashNodeView { }
    internal struct HolderValue { }
    internal struct IteratorSource { }
    internal struct ListHandle { }
    internal struct ListHead { }
    internal struct ListSource { }
    internal struct ListStorage { }
    internal struct MovablePointer { }
    internal struct NativeCharPointer { }
    internal struct NativePointerSlot { }
    internal struct NativeStringPointer { }
    internal struct NodeBase { }
    internal struct NodeBase2 { }
    internal struct NodeLink { }
    internal struct NodeObject { }
    internal struct NullPointerHolder { }
    internal struct NxBlock { }
    internal struct PairSlot { }
    internal struct PathStorage { }
    internal struct PointerAssignable { }
    internal struct PointerBase { }
    internal struct PointerHolder { }
    internal struct PointerPairHolder { }
    internal struct PointerRef { }
    internal struct PointerSlot { }
    internal struct PointerWrapper { }
    internal struct PointerWrapperView { }
    internal struct RawPointer { }
    internal struct RuntimeClassSlot { }
    internal struct StorageSlot { }
    internal struct StringBox { }
    internal struct StringBufferHandle { }
    internal struct StringData { }
    internal struct StringHandle { }
    internal struct StringHandle2 { }
    internal struct StringIterator { }
    internal struct StringIteratorHandle { }
    internal struct StringProxyHandle { }
    internal struct StringSlot { }
    internal struct StringSource { }
    internal struct TreeNodeBase { }
    internal struct ValueHandle { }
    internal struct ValueSlot { }
    internal struct ValueSlotSource { }
    internal struct VectorHandle { }
    internal struct VectorHandleAlt { }
    internal struct VoidHolder { }
    internal struct _Container_base0 { }
    internal struct _Exact_args_t { }
    internal struct _Fake_allocator { }
    internal struct _Fake_proxy_ptr_impl { }
    internal struct _Iterator_base0 { }
    internal struct _Iterator_base12 { }
    internal struct _Nontrivial_dummy_type { }
    internal struct _One_then_variadic_args_t { }
    internal struct _Zero_then_variadic_args_t { }
    internal struct acy { }
    internal struct aop { }
    internal struct arm { }
    internal struct axz { }
    internal struct azr { }
    internal struct azs { }
    internal struct ban { }
    internal struct bao { }
    internal struct bap { }
    internal struct bar { }
    internal struct bbf { }
    internal struct bbg { }
    internal struct bbh { }
    internal struct bbi { }
    internal struct bbj { }
    internal struct bbo
    {
        internal struct _Bxty { }
    }
    internal struct bbr { }
    internal struct bbs { }
    internal struct bcf { }
    internal struct bcj { }
    internal struct bck { }
    internal struct bcr { }
    internal struct bct { }
    internal struct bcz { }
    internal struct bdd { }
    internal struct bdg { }
    internal struct bdk { }
    internal struct bdm { }
    internal struct bdn { }
    internal struct bds { }
    internal struct bdt { }
    internal struct bdv { }
    internal struct bdz { }
    internal struct bea { }
    internal struct bef { }
    internal struct ber { }
    internal struct bfr { }
    internal struct bkt { }
    internal struct bkw { }
    internal struct bld { }
    internal struct ble { }
    internal struct blh { }
    internal struct blr { }
    internal struct blu { }
    internal struct blv { }
    internal struct blw { }
    namespace chrono
    {
        internal struct DurationTicks { }
        internal struct MillisecondsValue { }
    }
    internal struct exception_ptr { }
    internal struct fi { }
    namespace filesystem
    {
        /// <summary>
        /// std::filesystem::path stores its path text; this empty struct stores none.
        /// </summary>
        internal struct path { }
    }
    internal struct fj { }
    internal struct gm { }
    internal struct gq { }
    internal struct hq { }
    internal struct jt { }
    internal struct ju { }
    internal struct ki { }
    internal struct kk { }
    internal struct kl { }
    internal struct kn { }
    internal struct ln { }
    internal struct lq { }
    internal struct lr { }
    internal struct lu { }
    internal struct lv { }
    internal struct lz { }
    internal struct mc { }
    internal struct nc { }
    internal struct nd { }
    internal struct nl { }
    internal struct piecewise_construct_t { }
    internal struct xz { }
    internal struct yf { }
}
namespace std70
{
    internal struct IteratorPointer { }
    internal struct IteratorSlot { }
    internal struct RawPointerAlt { }
    internal struct axt { }
    internal struct axu { }
    internal struct bcb { }
    internal struct bcc { }
    internal struct bfq { }
    internal struct bgz { }
    internal struct bhc { }
    internal struct bkv { }
}
namespace v
{
    internal struct __clr_placement_new_t { }
}
namespace Autodesk.Revit.UI
{
    internal struct IDropHandlerBridge { }
    internal struct IExternalEventHandlerBridge { }
}

/// <summary>Native structs whose names the public API also uses: nested here so that only the glue sees them.</summary>
internal partial class Module1
{
    internal struct BeforeExecutedEventArgs { }
    internal struct CanExecuteEventArgs { }
    internal struct DockablePaneId { }
    internal struct DockablePaneState { }
    internal struct ExecutedEventArgs { }
    internal struct ExternalEvent { }
    internal struct IDropHandler { }
    internal struct IExternalEventHandler { }
    internal struct InternalException { }
    internal struct RevitEventArgs { }
    internal struct UIView { }
    internal struct AddInManifest { }
    internal struct ExternalApplication { }
    internal struct ExternalCommand { }
}
