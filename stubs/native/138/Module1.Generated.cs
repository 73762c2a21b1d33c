// Stand-in for the CAD host's native core compiled into part 138: the Module1 functions of its native glue that the
// decompiled files call but do not hold. Each does the plain thing its callers expect: converters turn a proxy into its
// public object and back, the rest leave native memory as it is and answer the type's default.
using System;

internal partial class Module1
{
    /// <summary>
    /// MFC's AfxGetStringManager returns the application's string manager; this stub returns a null
    /// pointer.
    /// </summary>
    internal static unsafe global::ATL.IAtlStringMgr* AfxGetStringManager() => default;

    /// <summary>
    /// MFC's AfxThrowMemoryException throws a CMemoryException and never returns. This stub returns
    /// normally, so the caller carries on past the point where it meant to fail.
    /// </summary>
    internal static unsafe void AfxThrowMemoryException()
    {
    }

    /// <summary>
    /// MFC's AfxThrowOleException throws a COleException carrying the status code passed in A_0.
    /// Here nothing is thrown, A_0 is dropped and execution continues after the call.
    /// </summary>
    internal static unsafe void AfxThrowOleException(int A_0)
    {
    }

    internal static unsafe void AfxTryCleanup()
    {
    }

    internal static unsafe long AllocateNodeStorage(global::AllocatorWrapper* A_0) => default;

    internal static unsafe bool AreElementIdsEqual(global::Autodesk.Revit.DB.ElementId* A_0, global::Autodesk.Revit.DB.ElementId* A_1) => default;

    internal static unsafe uint ComputeAllocatorSize(global::AllocatorWrapper* A_0) => default;

    internal static unsafe void ConvertElementIdProxyToPublic(global::Autodesk.Revit.Proxy.DB.ElementIdProxy A_0, ref global::Autodesk.Revit.DB.ElementId A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.DB.ElementId>(A_0);
    }

    internal static unsafe void ConvertElementIdToPublic(global::Autodesk.Revit.Proxy.DB.ElementIdProxy A_0, ref global::Autodesk.Revit.DB.ElementId A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.DB.ElementId>(A_0);
    }

    internal static unsafe void ConvertExternalCommand(global::Module1.ExternalCommand* A_0, ref global::Autodesk.RevitAddIns.RevitAddInCommand A_1)
    {
    }

    internal static unsafe void ConvertExternalDataManagerCommandToPublic(global::Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandProxy A_0, ref global::Autodesk.Revit.UI.ExternalDataManagerCommand A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.ExternalDataManagerCommand>(A_0);
    }

    internal static unsafe void ConvertFabricationPartSizeMapToPublic(global::Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy A_0, ref global::Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap>(A_0);
    }

    internal static unsafe void ConvertGuidValue(global::GUIDvalue* A_0, ref global::System.Guid A_1)
    {
    }

    internal static unsafe void ConvertPressureDropUIDataItemToPublic(global::Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy A_0, ref global::Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem>(A_0);
    }

    internal static unsafe void ConvertToPublicMacroUpdatedEventArgs(global::Autodesk.Revit.Proxy.UI.Events.MacroUpdatedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.MacroUpdatedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.MacroUpdatedEventArgs>(A_0);
    }

    internal static unsafe void ConvertToPublicManagedCallEventArgs(global::Autodesk.Revit.Proxy.UI.Events.ManagedCallEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.ManagedCallEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.ManagedCallEventArgs>(A_0);
    }

    internal static unsafe void ConvertToPublicOptimizeAnnotationsEditModeEnteredEventArgs(global::Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs>(A_0);
    }

    internal static unsafe void ConvertToPublicOptimizeAnnotationsEditModeExitedEventArgs(global::Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeExitedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs>(A_0);
    }

    internal static unsafe void ConvertToPublicProjectVisibilityOptionsChangedEventArgs(global::Autodesk.Revit.Proxy.UI.Events.ProjectVisibilityOptionsChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs>(A_0);
    }

    internal static unsafe void ConvertToPublicRecentPinStatusChangedEventArgs(global::Autodesk.Revit.Proxy.UI.Events.RecentPinStatusChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs>(A_0);
    }

    internal static unsafe void ConvertToPublicSelectionChangedEventArgs(global::Autodesk.Revit.Proxy.UI.Events.SelectionChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.SelectionChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.SelectionChangedEventArgs>(A_0);
    }

    internal static unsafe void ConvertToPublicThemeChangedEventArgs(global::Autodesk.Revit.Proxy.UI.Events.ThemeChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.ThemeChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.ThemeChangedEventArgs>(A_0);
    }

    internal static unsafe void ConvertToPublicUserInterfaceOptionsChangedEventArgs(global::Autodesk.Revit.Proxy.UI.Events.UserInterfaceOptionsChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs>(A_0);
    }

    internal static unsafe object CreateFileOpenDialogProxy(string A_0) => default;

    internal static unsafe object CreateFileOpenDialogProxy(string A_0, string A_1) => default;

    internal static unsafe object CreateFileSaveDialogProxy(string A_0) => default;

    internal static unsafe global::Autodesk.Revit.Proxy.UI.FilterDialogProxy CreateFilterDialogProxy(global::Autodesk.Revit.DB.Document A_0, global::Autodesk.Revit.DB.ElementId A_1) => default;

    internal static unsafe global::Autodesk.Revit.Proxy.UI.FilterDialogProxy CreateFilterDialogProxy(global::Autodesk.Revit.DB.Document A_0, string A_1) => default;

    internal static unsafe object CreateNameDialogOptionsProxy(uint A_0, string A_1, global::Autodesk.Revit.DB.StringUtil.CharFilter A_2) => default;

    internal static unsafe object CreateNewDraftingViewDialogOptionsProxy(global::Autodesk.Revit.DB.Document A_0, global::Autodesk.Revit.DB.View A_1, string A_2, uint A_3, string A_4) => default;

    internal static unsafe object CreateNewPlanViewDialogOptionsProxy(global::Autodesk.Revit.DB.Document A_0, global::Autodesk.Revit.DB.DialogOptions.NewPlanViewDialog.ePlanViewType A_1, bool A_2, string A_3, uint A_4, string A_5) => default;

    internal static unsafe object CreateRenameDialogOptionsProxy() => default;

    internal static unsafe object CreateRenameDialogOptionsProxy(string A_0, string A_1, uint A_2, string A_3) => default;

    internal static unsafe object CreateSelectableInViewFilterProxy(global::Autodesk.Revit.DB.Document A_0, global::Autodesk.Revit.DB.ElementId A_1) => new global::Autodesk.Revit.Proxy.UI.Selection.SelectableInViewFilterProxy(A_0, A_1, false);

    internal static unsafe object CreateSelectableInViewFilterProxy(global::Autodesk.Revit.DB.Document A_0, global::Autodesk.Revit.DB.ElementId A_1, bool A_2) => new global::Autodesk.Revit.Proxy.UI.Selection.SelectableInViewFilterProxy(A_0, A_1, A_2);

    internal static unsafe global::Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy CreateTemporaryGraphicsCommandDataProxy() => default;

    /// <summary>
    /// Win32 DecodePointer turns an encoded pointer back into the original one. This stub returns 0
    /// for every input, so a decoded pointer always comes back null.
    /// </summary>
    internal static unsafe long DecodePointer(long A_0) => default;

    /// <summary>
    /// Win32 DeleteCriticalSection releases the resources of the section; this stub does nothing
    /// with A_0.
    /// </summary>
    internal static unsafe void DeleteCriticalSection(global::_RTL_CRITICAL_SECTION* A_0)
    {
    }

    internal static unsafe void DeleteNodeObject(global::std.NodeObject* A_0)
    {
    }

    internal static unsafe void DestroyApplicationException(global::System.ApplicationException* A_0)
    {
    }

    internal static unsafe void DestroyWindow(long A_0) => Win32DestroyWindow((nint)A_0);

    /// <summary>
    /// Win32 EndDialog closes a modal dialog and makes A_1 its result. This stub closes nothing and
    /// does not record A_1.
    /// </summary>
    internal static unsafe void EndDialog(global::HWND__* A_0, long A_1)
    {
    }

    /// <summary>
    /// Win32 EnterCriticalSection blocks until the calling thread owns the section. This stub
    /// returns at once, so code between it and LeaveCriticalSection is not shielded from other
    /// threads.
    /// </summary>
    internal static unsafe void EnterCriticalSection(global::_RTL_CRITICAL_SECTION* A_0)
    {
    }

    internal static unsafe bool EqualsFileRef(global::crs.FileRef* A_0, global::crs.FileEntry* A_1) => default;

    internal static unsafe bool EqualsItemKeyRecord(global::crs.ItemKey* A_0, global::crs.ItemRecord* A_1) => default;

    internal static unsafe void FreeNode(global::std.NxBlock* A_0)
    {
    }

    /// <summary>
    /// Marshal.GetLastWin32Error returns the error saved from the last platform-invoke call
    /// declared with SetLastError. Win32 GetLastError instead returns the thread's last error,
    /// including errors set by other native code.
    /// </summary>
    internal static unsafe uint GetLastError() => (uint)global::System.Runtime.InteropServices.Marshal.GetLastWin32Error();

    /// <summary>
    /// Win32 IsEqualGUID returns nonzero when the two GUIDs match. This stub always returns 0, so
    /// even identical GUIDs compare as unequal.
    /// </summary>
    internal static unsafe int IsEqualGUID(global::_GUID* A_0, global::_GUID* A_1) => default;

    /// <summary>
    /// Win32 LeaveCriticalSection gives up ownership of the section; this stub releases nothing.
    /// </summary>
    internal static unsafe void LeaveCriticalSection(global::_RTL_CRITICAL_SECTION* A_0)
    {
    }

    internal static unsafe void NumberingUICallbackBaseToPublic(global::Autodesk.Revit.Proxy.UI.INumberingUICallbackBase A_0, ref global::Autodesk.Revit.UI.INumberingUICallback A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.INumberingUICallback>(A_0);
    }

    internal static unsafe void NumberingUICallbackToProxyBase(global::Autodesk.Revit.UI.INumberingUICallback A_0, ref global::Autodesk.Revit.Proxy.UI.INumberingUICallbackBase A_1)
    {
        A_1 = ProxyFromPublic<global::Autodesk.Revit.Proxy.UI.INumberingUICallbackBase>(A_0);
    }

    internal static unsafe void OpenFromCloudCallbackToProxyBase(global::Autodesk.Revit.DB.IOpenFromCloudCallback A_0, ref global::Autodesk.Revit.Proxy.DB.IOpenFromCloudCallbackBase A_1)
    {
        A_1 = ProxyFromPublic<global::Autodesk.Revit.Proxy.DB.IOpenFromCloudCallbackBase>(A_0);
    }

    internal static unsafe void ParamDefExternalButtonUIProviderBaseToPublic(global::Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase A_0, ref global::Autodesk.Revit.UI.IParamDefExternalButtonUIProvider A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.IParamDefExternalButtonUIProvider>(A_0);
    }

    internal static unsafe void ParamDefExternalButtonUIProviderToProxyBase(global::Autodesk.Revit.UI.IParamDefExternalButtonUIProvider A_0, ref global::Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase A_1)
    {
        A_1 = ProxyFromPublic<global::Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase>(A_0);
    }

    internal static unsafe void ReleaseAtlHandle(global::ATL.AtlHandle* A_0)
    {
    }

    internal static unsafe void ReleaseItemNode(ulong A_0)
    {
    }

    internal static unsafe void ResetCiyHolder(global::std.CiyHolder* A_0)
    {
    }

    internal static unsafe void ResetListHead(global::std.ListHead* A_0)
    {
    }

    internal static unsafe void SetAtlString(global::ATL.AtlStringBuffer* A_0, string A_1)
    {
    }

    /// <summary>
    /// OLE SysAllocStringByteLen allocates a BSTR of the given byte length and returns null only
    /// when memory runs out. Both overloads here always return null.
    /// </summary>
    internal static unsafe char* SysAllocStringByteLen(object A_0, uint A_1) => default;

    internal static unsafe char* SysAllocStringByteLen(sbyte* A_0, object A_1) => default;

    /// <summary>
    /// OLE SysStringByteLen returns the byte length of a BSTR as an unsigned count; this stub
    /// returns a null object instead.
    /// </summary>
    internal static unsafe object SysStringByteLen(char* A_0) => default;

    internal static unsafe void ToProxyNumberingUICallback(global::Autodesk.Revit.UI.INumberingUICallback A_0, ref global::Autodesk.Revit.Proxy.UI.INumberingUICallbackBase A_1)
    {
        A_1 = ProxyFromPublic<global::Autodesk.Revit.Proxy.UI.INumberingUICallbackBase>(A_0);
    }

    internal static unsafe void ToProxyOpenFromCloudCallback(global::Autodesk.Revit.DB.IOpenFromCloudCallback A_0, ref global::Autodesk.Revit.Proxy.DB.IOpenFromCloudCallbackBase A_1)
    {
        A_1 = ProxyFromPublic<global::Autodesk.Revit.Proxy.DB.IOpenFromCloudCallbackBase>(A_0);
    }

    internal static unsafe void ToProxyParamDefExternalButtonUIProvider(global::Autodesk.Revit.UI.IParamDefExternalButtonUIProvider A_0, ref global::Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase A_1)
    {
        A_1 = ProxyFromPublic<global::Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase>(A_0);
    }

    internal static unsafe void ToPublicElementId(global::Autodesk.Revit.Proxy.DB.ElementIdProxy A_0, ref global::Autodesk.Revit.DB.ElementId A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.DB.ElementId>(A_0);
    }

    internal static unsafe void ToPublicNumberingUICallback(global::Autodesk.Revit.Proxy.UI.INumberingUICallbackBase A_0, ref global::Autodesk.Revit.UI.INumberingUICallback A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.INumberingUICallback>(A_0);
    }

    internal static unsafe void ToPublicParamDefExternalButtonUIProvider(global::Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase A_0, ref global::Autodesk.Revit.UI.IParamDefExternalButtonUIProvider A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.IParamDefExternalButtonUIProvider>(A_0);
    }

    internal static unsafe void ToPublicPipeFittingPressureDropItem(global::Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy A_0, ref global::Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem>(A_0);
    }

    /// <summary>
    /// OLE VariantCopy copies A_1 into A_0 and returns an HRESULT. This stub copies nothing and
    /// returns 0, which is S_OK, so callers see success while A_0 keeps its old content.
    /// </summary>
    internal static unsafe int VariantCopy(global::tagVARIANT* A_0, global::tagVARIANT* A_1) => default;

    internal static unsafe void __ExceptionPtrDestroy(global::std.exception_ptr* A_0)
    {
    }

    internal static unsafe void ___CxxCallUnwindDelDtor(delegate*<void*, void> A_0, void* A_1)
    {
    }

    internal static global::__scrt_native_startup_state __scrt_current_native_startup_state { get; set; }

    internal static uint __scrt_native_dllmain_reason { get; set; }

    internal static unsafe void _app_exit_callback()
    {
    }

    /// <summary>
    /// The CRT's _atexit_m registers a function to run at exit. This stub drops A_0, so that
    /// function never runs.
    /// </summary>
    internal static unsafe void _atexit_m(delegate*<void> A_0)
    {
    }

    internal static unsafe void _exit_callback()
    {
    }

    internal static unsafe object apiAppInfoForWrite(global::ADocument* A_0) => default;

    internal static unsafe void desktopMFCDlgViewDelete(global::MFCDlgView* A_0)
    {
    }

    internal static unsafe global::MFCDlgView* getPreviewControlMFCDlgView() => default;

    internal static unsafe global::APIDockableFrameManager* ghv { get; set; }

    internal static unsafe bool hasDesktopMFCViewPreviewControlInModalAncestor() => default;

    internal static unsafe bool isPreviewControlMFCDlgView(global::MFCDlgView* A_0) => default;

    internal static ulong kwn { get; set; }

    internal static bool kxx { get; set; }

    internal static bool kxz { get; set; }

    internal static int kya;

    internal static bool kyc { get; set; }

    internal static bool kyf { get; set; }

    internal static unsafe void lbi()
    {
    }

    internal static unsafe void lbj()
    {
    }

    internal static unsafe void lbq(global::ATL.CImage.CInitGDIPlus* A_0)
    {
    }

    internal static unsafe void lcj(global::std.ki* A_0, global::std.kk* A_1)
    {
    }

    internal static unsafe void lck(global::std.kl* A_0, global::std.kn* A_1)
    {
    }

    internal static unsafe void lcl(global::std.hq* A_0)
    {
    }

    internal static unsafe long lee(global::std.kk* A_0) => default;

    internal static unsafe long lef(global::std.kn* A_0) => default;

    internal static unsafe void lga()
    {
    }

    internal static unsafe void lgs(string A_0, global::AString* A_1, global::Autodesk.Revit.Proxy.ManagedProxyToNativeParameter A_2)
    {
    }

    internal static unsafe void lgs(string A_0, global::AString* A_1, object A_2)
    {
    }

    internal static unsafe global::Autodesk.Revit.UI.IDropHandler lhz(global::Autodesk.Revit.UI.IDropHandlerBridge* A_0) => default;

    internal static unsafe void ljz(global::std.acy* A_0)
    {
    }

    internal static unsafe void lkm(global::aar* A_0, global::aar* A_1)
    {
    }

    internal static unsafe void llc(global::Autodesk.Revit.Proxy.DB.ElementIdProxy A_0, ref global::Autodesk.Revit.DB.ElementId A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.DB.ElementId>(A_0);
    }

    internal static unsafe void lly(global::APIDropHandlerFirewall* A_0)
    {
    }

    internal static unsafe void lnf(global::std.xz* A_0)
    {
    }

    internal static unsafe global::Autodesk.Revit.UI.IExternalEventHandler lob(global::Autodesk.Revit.UI.IExternalEventHandlerBridge* A_0) => default;

    internal static unsafe void lpt(global::DBView* A_0, ref global::Autodesk.Revit.Proxy.DB.ViewProxy A_1)
    {
    }

    internal static unsafe void lpu(global::Autodesk.Revit.DB.Element* A_0, ref global::Autodesk.Revit.Proxy.DB.ElementProxy A_1)
    {
    }

    internal static unsafe void lqw(global::APIPickFilter* A_0)
    {
    }

    internal static unsafe void lry(global::ProxyLinkHandle* A_0, global::ProxyLinkHandle* A_1)
    {
    }

    internal static unsafe void ltm(global::std.ListStorage* A_0)
    {
    }

    internal static unsafe bool lur(global::ProxyLinkHandle* A_0) => default;

    internal static unsafe void lyi(global::std.AfvBlock* A_0)
    {
    }

    internal static unsafe void lyo(global::std.PointerWrapper* A_0)
    {
    }

    internal static unsafe void lyq(global::HashAllocator* A_0, global::std.PairSlot* A_1, global::std.piecewise_construct_t* A_2, global::std.ArgSlot* A_3, global::std.ArgumentPack* A_4)
    {
    }

    internal static unsafe uint lzw(global::HashAllocator* A_0) => default;

    internal static unsafe long mah(global::HashAllocator* A_0) => default;

    internal static unsafe global::std.PointerSlot* maw(global::AllocatorWrapper* A_0, long A_1, global::Autodesk.Revit.DB.ElementId* A_2) => default;

    internal static unsafe void mbq(global::GUIDvalue* A_0, ref global::System.Guid A_1)
    {
    }

    internal static unsafe global::AString* meu(global::std.StringBox* A_0, global::AString* A_1) => default;

    internal static unsafe global::ContextDependency* mew(global::std.ContextDependencyHandle* A_0, global::ContextDependency* A_1) => default;

    internal static unsafe void mfb(global::System.Collections.Generic.ICollection<string> A_0, ref global::System.Collections.Generic.ICollection<string> A_1, global::crs_impl.azo* A_2, global::AString* A_3, global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy A_4)
    {
    }

    internal static unsafe void mfo(global::SlogRL.Read* A_0)
    {
    }

    internal static unsafe void mfq(global::SlogRL.DP* A_0)
    {
    }

    internal static unsafe void mfw(global::std.ContextDependencyHandle* A_0)
    {
    }

    internal static unsafe void mfz(global::std.StringBox* A_0)
    {
    }

    internal static unsafe void mjo(ref global::System.Collections.Generic.ICollection<string> A_0, global::crs_impl.azo* A_1, global::Autodesk.Revit.Proxy.ManagedProxyToNativeParameter A_2, global::Autodesk.Revit.Proxy._api_proxytype_tag_set A_3)
    {
    }

    internal static unsafe void mkj(global::std.bck* A_0)
    {
    }

    internal static unsafe void mlk()
    {
    }

    internal static unsafe void mlm(global::std.StringBox* A_0, ulong A_1)
    {
    }

    internal static unsafe void mmn(global::std.bbf* A_0)
    {
    }

    internal static unsafe void moh(global::std.bdt* A_0, global::bdo* A_1)
    {
    }

    internal static unsafe void moi(global::std.lv* A_0, global::bdx* A_1)
    {
    }

    internal static unsafe ulong mpj(global::bdo* A_0) => default;

    internal static unsafe global::std.bds* mrm(global::bdo* A_0, long A_1, global::AString* A_2) => default;

    internal static unsafe uint mrq(global::bdo* A_0) => default;

    internal static unsafe void msp(global::std.PathStorage* A_0, global::std.PathStorage* A_1)
    {
    }

    internal static unsafe sbyte* mtr(global::VoidHolder* A_0) => default;

    internal static unsafe void mwa(global::abv* A_0, ref global::Autodesk.Revit.Proxy.UI.UIViewProxy A_1)
    {
    }

    internal static unsafe global::CRuntimeClass* myl() => default;

    internal static unsafe global::AFX_MSGMAP* myo() => default;

    internal static unsafe global::APIDockableFrame* myp(global::APIDockableFrame* A_0) => default;

    internal static unsafe void mzh(global::APIDockablePaneData* A_0)
    {
    }

    internal static unsafe void mzs(global::APIDockableFrameManager* A_0)
    {
    }

    internal static unsafe void nca(global::Autodesk.Revit.UI.DockablePaneState A_0, ref global::Autodesk.Revit.Proxy.UI.DockablePaneStateProxy A_1, global::Module1.DockablePaneState** A_2, global::AString* A_3, global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy A_4)
    {
    }

    internal static unsafe void ncc(global::StringIteratorHandle* A_0, global::VectorHandle* A_1)
    {
    }

    internal static unsafe void ncf(global::std.bld* A_0)
    {
    }

    internal static unsafe long ndj(global::StringHandle2* A_0, global::Module1.DockablePaneId* A_1) => default;

    internal static unsafe long net(global::VectorHandle* A_0) => default;

    internal static unsafe void neu(global::std.blr* A_0)
    {
    }

    internal static unsafe global::AFX_MSGMAP* ngj() => default;

    internal static unsafe global::MFCDockableFrameHost* nhb(object A_0) => default;

    internal static unsafe global::CRuntimeClass* nhf() => default;

    internal static unsafe global::AFX_MSGMAP* nhi() => default;

    internal static unsafe void niq(global::DockablePaneInterop* A_0, uint A_1)
    {
    }

    internal static unsafe void nit(global::Autodesk.Revit.UI.EditorInteractionType A_0, ref global::Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy A_1, global::EditorInteractionType.Enum* A_2, global::AString* A_3, global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy A_4)
    {
    }

    internal static unsafe void njv(global::Autodesk.Revit.Proxy.UI.DockablePaneIdProxy A_0, global::Module1.DockablePaneId* A_1, global::Autodesk.Revit.Proxy.ManagedProxyToNativeParameter A_2)
    {
    }

    internal static unsafe void njz(global::Autodesk.Revit.UI.DockablePaneId A_0, ref global::Autodesk.Revit.Proxy.UI.DockablePaneIdProxy A_1, global::Module1.DockablePaneId* A_2, global::AString* A_3, global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy A_4)
    {
    }

    internal static unsafe void nkf(global::Autodesk.Revit.Proxy.DB.ElementIdProxy A_0, global::Autodesk.Revit.DB.ElementId* A_1, global::Autodesk.Revit.Proxy.ManagedProxyToNativeParameter A_2)
    {
    }

    internal static unsafe void nkl(global::Autodesk.Revit.DB.ElementId A_0, ref global::Autodesk.Revit.Proxy.DB.ElementIdProxy A_1, global::Autodesk.Revit.DB.ElementId* A_2, global::AString* A_3, global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy A_4)
    {
    }

    internal static unsafe global::AFX_MSGMAP* nkv() => default;

    internal static unsafe void nmt(global::std.StringData* A_0)
    {
    }

    internal static unsafe void nng(byte* A_0, byte* A_1, byte* A_2)
    {
    }

    internal static unsafe byte* nnk(byte* A_0, byte* A_1, byte* A_2) => default;

    internal static unsafe void nsm()
    {
    }

    internal static unsafe void ofp(global::System.EventHandler<global::Autodesk.Revit.UI.Events.TextBoxEnterPressedEventArgs> A_0, global::Autodesk.Revit.UI.TextBox A_1, global::Autodesk.Revit.UI.Events.TextBoxEnterPressedEventArgs A_2)
    {
    }

    internal static unsafe void ofr(global::AString* A_0, global::AString* A_1)
    {
    }

    internal static unsafe void oms(global::std.NodeObject* A_0)
    {
    }

    internal static unsafe void onp(global::std.TreeNodeBase* A_0, global::IteratorState* A_1)
    {
    }

    internal static unsafe uint onr(global::IteratorState* A_0) => default;

    internal static unsafe long ony(global::IteratorState* A_0) => default;

    internal static unsafe void ooi(global::Module1.ExternalApplication* A_0, ref global::Autodesk.RevitAddIns.RevitAddInApplication A_1)
    {
    }

    internal static unsafe global::EventReturnCode.Enum osc(object A_0, global::Module1.CanExecuteEventArgs* A_1, global::Autodesk.Revit.UI.Events.CanExecuteEventArgs A_2, global::System.Delegate A_3) => default;

    internal static unsafe global::EventReturnCode.Enum ose(object A_0, global::Module1.ExecutedEventArgs* A_1, global::Autodesk.Revit.UI.Events.ExecutedEventArgs A_2, global::System.Delegate A_3) => default;

    internal static unsafe global::EventReturnCode.Enum osf(object A_0, global::Module1.BeforeExecutedEventArgs* A_1, global::Autodesk.Revit.UI.Events.BeforeExecutedEventArgs A_2, global::System.Delegate A_3) => default;

    internal static unsafe global::Autodesk.Revit.Proxy.UI.ItemDataProxy ozn(string A_0) => new global::Autodesk.Revit.Proxy.UI.ItemDataProxy(A_0);

    internal static unsafe global::Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy pbr() => default;

    internal static unsafe global::Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy pbr(global::Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions A_0) => default;

    internal static unsafe void psh(global::Autodesk.Revit.Proxy.UI.Events.SelectionChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.SelectionChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.SelectionChangedEventArgs>(A_0);
    }

    internal static unsafe void psi(global::Autodesk.Revit.Proxy.UI.Events.ThemeChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.ThemeChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.ThemeChangedEventArgs>(A_0);
    }

    internal static unsafe void psj(global::Autodesk.Revit.Proxy.UI.Events.UserInterfaceOptionsChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs>(A_0);
    }

    internal static unsafe void psk(global::Autodesk.Revit.Proxy.UI.Events.RecentPinStatusChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs>(A_0);
    }

    internal static unsafe void psl(global::Autodesk.Revit.Proxy.UI.Events.ProjectVisibilityOptionsChangedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs>(A_0);
    }

    internal static unsafe void psm(global::Autodesk.Revit.Proxy.UI.Events.MacroUpdatedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.MacroUpdatedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.MacroUpdatedEventArgs>(A_0);
    }

    internal static unsafe void psn(global::Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs>(A_0);
    }

    internal static unsafe void pso(global::Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeExitedEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs>(A_0);
    }

    internal static unsafe void psp(global::Autodesk.Revit.Proxy.UI.Events.ManagedCallEventArgsProxy A_0, ref global::Autodesk.Revit.UI.Events.ManagedCallEventArgs A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Events.ManagedCallEventArgs>(A_0);
    }

    internal static unsafe void psw(global::Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy A_0, ref global::Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem>(A_0);
    }

    internal static unsafe void psx(global::Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandProxy A_0, ref global::Autodesk.Revit.UI.ExternalDataManagerCommand A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.ExternalDataManagerCommand>(A_0);
    }

    internal static unsafe void psy(global::Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy A_0, ref global::Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap>(A_0);
    }

    internal static unsafe void psz(global::Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy A_0, ref global::Autodesk.Revit.UI.ExternalDataManagerDataItem A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.ExternalDataManagerDataItem>(A_0);
    }

    internal static unsafe void pta(global::Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy A_0, ref global::Autodesk.Revit.UI.ExternalDataManagerTool A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.ExternalDataManagerTool>(A_0);
    }

    internal static unsafe void ptc(global::Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy A_0, ref global::Autodesk.Revit.DB.ExternalResourceLoadData A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.DB.ExternalResourceLoadData>(A_0);
    }

    internal static unsafe void ptd(global::Autodesk.Revit.Proxy.DB.ReferenceProxy A_0, ref global::Autodesk.Revit.DB.Reference A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.DB.Reference>(A_0);
    }

    internal static unsafe void ptf(global::Autodesk.Revit.Proxy.UI.NumberingFilterInfoProxy A_0, ref global::Autodesk.Revit.UI.NumberingFilterInfo A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.NumberingFilterInfo>(A_0);
    }

    internal static unsafe void ptg(global::Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy A_0, ref global::Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem>(A_0);
    }

    internal static unsafe void pth(global::Autodesk.Revit.Proxy.UI.ProjectBrowserItemInfoProxy A_0, ref global::Autodesk.Revit.UI.ProjectBrowserItemInfo A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.ProjectBrowserItemInfo>(A_0);
    }

    internal static unsafe void pti(global::Autodesk.Revit.Proxy.UI.RevitFileInfoProxy A_0, ref global::Autodesk.Revit.UI.RevitFileInfo A_1)
    {
        A_1 = PublicFromProxy<global::Autodesk.Revit.UI.RevitFileInfo>(A_0);
    }

    internal static unsafe void pto(object A_0)
    {
    }

    internal static unsafe object ptp() => default;

    internal static unsafe void ptq()
    {
    }

    internal static unsafe bool puj() => default;

    internal static unsafe bool puk() => default;

    internal static unsafe void pun()
    {
    }

    internal static unsafe void pvb(global::LanguageSupport* A_0)
    {
    }

    internal static unsafe void pve()
    {
    }

    internal static unsafe void pvu(global::APIUIUnmanaged.CustomOptionsPage* A_0, uint A_1)
    {
    }

    internal static unsafe void* pvw(global::ProxyLink* A_0) => default;

    internal static unsafe global::ReferenceableClass* pvx(global::ReferenceableClass* A_0) => default;

    internal static unsafe void pvy(global::ProxyLink* A_0, global::ReferenceableClass* A_1)
    {
    }

    internal static unsafe int pwf(global::_RTL_CRITICAL_SECTION* A_0, uint A_1, uint A_2) => default;

    internal static unsafe void pwi(global::AtlStringBuffer* A_0)
    {
    }

    internal static unsafe object pwk(global::AString* A_0) => default;

    internal static unsafe void pwl(global::AString* A_0)
    {
    }

    internal static unsafe void pwt(void* A_0)
    {
    }

    internal static unsafe void pwx(void* A_0)
    {
    }

    internal static unsafe void pxb(global::ForbidDocumentChangeSetter* A_0)
    {
    }

    internal static unsafe void pxd(global::GRepHolder* A_0)
    {
    }

    internal static unsafe void pxf(global::AString* A_0, char* A_1, uint A_2, ushort* A_3, ushort* A_4, ushort* A_5, ushort* A_6, ushort* A_7, ushort* A_8)
    {
    }

    internal static unsafe void pxf(global::AString* A_0, char* A_1, ushort* A_2)
    {
    }

    internal static unsafe void pxf(global::AString* A_0, char* A_1, ushort* A_2, ushort* A_3)
    {
    }

    internal static unsafe void pxf(global::AString* A_0, char* A_1, ushort* A_2, ushort* A_3, ushort* A_4)
    {
    }

    internal static unsafe void pxf(global::AString* A_0, char* A_1, ushort* A_2, ushort* A_3, ushort* A_4, ushort* A_5)
    {
    }

    internal static unsafe void pxf(global::AString* A_0, char* A_1, ushort* A_2, ushort* A_3, ushort* A_4, ushort* A_5, ushort* A_6)
    {
    }

    internal static unsafe void pxf(global::AString* A_0, char* A_1, ushort* A_2, ushort* A_3, ushort* A_4, ushort* A_5, ushort* A_6, ushort* A_7)
    {
    }

    internal static unsafe void pxg(global::FailureMessage* A_0)
    {
    }

    internal static unsafe void pxh(global::SpecialParameterValue* A_0)
    {
    }

    internal static unsafe void pxi(global::DoubleParameterValue* A_0)
    {
    }

    internal static unsafe void pxl(global::ProxyLink* A_0, global::ReferenceableClass* A_1)
    {
    }

    internal static unsafe void pxt(global::System.ApplicationException* A_0)
    {
    }

    internal static unsafe void pyv(global::ProxyLink* A_0)
    {
    }

    internal static unsafe global::APIDropHandlerFirewall* pyz(global::ProxyLink* A_0) => default;

    internal static unsafe bool pzj(global::Module1.IDropHandler* A_0) => default;

    internal static unsafe bool pzx(global::Module1.IExternalEventHandler* A_0) => default;

    internal static unsafe void pzz(global::Pick* A_0)
    {
    }

    internal static unsafe void qah(global::SketchingProperties* A_0)
    {
    }

    internal static unsafe void qai(global::Pick* A_0)
    {
    }

    internal static unsafe global::ARuntimeClass* qan() => default;

    internal static unsafe long qao(long A_0) => default;

    internal static unsafe global::GTransformStack.GTransformData* qaq(long A_0) => default;

    internal static unsafe bool qar(global::AObject* A_0, global::ARuntimeClass* A_1) => default;

    internal static unsafe global::ARuntimeClass* qau(global::ARuntimeClass* A_0) => default;

    internal static unsafe void qba(global::SnapType A_0, bool A_1)
    {
    }

    internal static unsafe bool qbb(global::SnapType A_0) => default;

    internal static unsafe void qbr(object A_0, global::APIStatus A_1)
    {
    }

    internal static unsafe void qbt(global::std.AfvBlock* A_0)
    {
    }

    internal static unsafe void qbt(global::std.NxBlock* A_0)
    {
    }

    internal static unsafe void qbt(global::std.bbf* A_0)
    {
    }

    internal static unsafe void qbt(global::std.ln* A_0)
    {
    }

    internal static unsafe void qbt(void* A_0)
    {
    }

    internal static unsafe void qcq(global::Module1.AddInManifest* A_0)
    {
    }

    internal static unsafe bool qcr(global::AString* A_0, global::AString* A_1) => default;

    internal static unsafe void qdc(global::IPostCommandHandler* A_0)
    {
    }

    internal static unsafe int qet(global::AString* A_0, object A_1) => default;

    internal static unsafe void qey(bool A_0)
    {
    }

    internal static unsafe void qez(global::Module1.UIView* A_0)
    {
    }

    internal static unsafe bool qfw() => default;

    internal static unsafe void qgc(global::CalculatedParamId* A_0)
    {
    }

    internal static unsafe global::CRuntimeClass* qgy() => default;

    internal static unsafe global::DockablePaneManager* qgz() => default;

    internal static unsafe global::_GUID* qha(long A_0) => default;

    internal static unsafe object qhl(global::CWnd* A_0) => default;

    internal static unsafe int qhx(global::CWnd* A_0) => default;

    internal static unsafe int qih(global::CWnd* A_0, int A_1, int A_2, global::tagVARIANT* A_3) => default;

    internal static unsafe int qii(global::CWnd* A_0, global::tagVARIANT A_1, int* A_2, int* A_3, int* A_4, int* A_5) => default;

    internal static unsafe int qij(global::CWnd* A_0, global::tagVARIANT A_1, char** A_2) => default;

    internal static unsafe int qik(global::CWnd* A_0, global::tagVARIANT A_1, global::IDispatch** A_2) => default;

    internal static unsafe int qil(global::CWnd* A_0) => default;

    internal static unsafe int qjb(global::MFCFormView* A_0, global::tagCREATESTRUCTW* A_1) => default;

    internal static unsafe global::CRuntimeClass* qjg() => default;

    internal static unsafe void qjo(global::MFCDlgView* A_0)
    {
    }

    internal static unsafe void qof(global::ATaskDialog* A_0)
    {
    }

    internal static unsafe void qpm(object A_0, global::ObserverId A_1, global::ObserverHandle* A_2)
    {
    }

    internal static unsafe void qpn(object A_0, global::ObserverId A_1, global::ObserverHandle* A_2)
    {
    }

    internal static unsafe object qpq() => default;

    internal static unsafe object qpr() => default;

    internal static unsafe object qps() => default;

    internal static unsafe void resetPreviewControlMFCDlgView(global::MFCDlgView* A_0)
    {
    }

    internal static unsafe void wsv(global::NativeStorage* A_0, global::NativeStorage* A_1)
    {
    }

    internal static unsafe void wsv(global::std.PathStorage* A_0, global::std.PathStorage* A_1)
    {
    }

    internal static unsafe void wtr(global::AString* A_0, global::AString* A_1)
    {
    }
}
