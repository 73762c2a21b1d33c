/*
 * Converts objects between Revit's public API types and their proxy types, and holds the C++/CLI
 * module startup and shutdown helpers. Each ToPublic method asks PublicAPIRuntimeMap for a creator
 * matching the given proxy, calls it, and casts the result. Each ToProxy method calls getProxy on
 * the public object instead. Both directions turn a null input into a null output. The remaining
 * members share static state: a lock entered in nested fashion and counted by InitCount, at-exit
 * tables held as 256-byte native blocks, a GCHandle slot that holds the current load-failure
 * message, and the kya count. InitializeModuleLoad raises kya before loading, and
 * ReleaseAfterFailure or OnAppDomainUnloading lowers it again.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using c;
using j;

internal partial class Module1 {

    /// <summary>
    /// End of the app-domain exit list. _initatexit_app_domain sets it equal to the begin pointer,
    /// so a freshly set-up list holds no entries. FixedAddressValueType keeps this static at one
    /// address for the life of the domain, so native code may hold a pointer to it.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Raw value of a GCHandle. GetStoredHandleObject turns it back into a handle when it is
    /// non-null, and StoreHandleObject sets it to null before a new object is stored.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ModuleHandlePointer;
    /// <summary>
    /// Nesting depth of EnterInitLock calls not yet matched by ExitInitLock. It is reset to 0
    /// whenever a new lock object is stored, and ptq is called when it drops back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int InitCount;
    /// <summary>
    /// Capacity of the app-domain exit list in entries, set to 32 by _initatexit_app_domain. On a
    /// 64-bit process, 32 pointer-sized slots fill the 256 bytes allocated there.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit list. It holds the EncodePointer form of the native block, not
    /// the raw address, so it must be decoded before it is dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Set to 1 by OnAppDomainUnloading with Interlocked.Exchange. The handler acts only when the
    /// previous value was 0, so its release work runs once until this flag is reset.
    /// </summary>
    [FixedAddressValueType]
    internal static int UnloadStarted;
    /// <summary>
    /// This field and the other three Progress fields are returned to default(Progress) by the
    /// matching Reset methods below.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress StartupProgress;
    [FixedAddressValueType]
    internal static Progress ShutdownProgress;
    /// <summary>
    /// OnAppDomainUnloading does nothing while this is 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int PendingUnloads;
    [FixedAddressValueType]
    internal static bool IsExiting;
    [FixedAddressValueType]
    internal static Progress LoadProgress;
    [FixedAddressValueType]
    internal static Progress UnloadProgress;

    #region ExternalAPIToPublicAPI

    /// <summary>
    /// Turns a proxy into its public SelectionChangedEventArgs by looking up a creator for that
    /// proxy in PublicAPIRuntimeMap and calling it. A null proxy gives a null result. When no
    /// creator is found, the ref argument keeps whatever the caller put in it. When the creator
    /// returns some other type, the as cast makes the result null. Every ToPublic method below
    /// follows these same steps for its own type.
    /// </summary>
    internal static void ToPublicSelectionChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.SelectionChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.SelectionChangedEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        // The lookup receives the proxy object itself, not the target type. The as cast below is
        // what enforces the target type.
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.SelectionChangedEventArgs;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    /// <summary>
    /// Same lookup, call and cast as ToPublicSelectionChangedEventArgs, producing
    /// ThemeChangedEventArgs.
    /// </summary>
    internal static void ToPublicThemeChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.ThemeChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ThemeChangedEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.ThemeChangedEventArgs;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicUserInterfaceOptionsChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.UserInterfaceOptionsChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicRecentPinStatusChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.RecentPinStatusChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicProjectVisibilityOptionsChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.ProjectVisibilityOptionsChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicMacroUpdatedEventArgs(Autodesk.Revit.Proxy.UI.Events.MacroUpdatedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.MacroUpdatedEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.MacroUpdatedEventArgs;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicOptimizeAnnotationsEditModeEnteredEventArgs(Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicOptimizeAnnotationsEditModeExitedEventArgs(Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeExitedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicManagedCallEventArgs(Autodesk.Revit.Proxy.UI.Events.ManagedCallEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ManagedCallEventArgs pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Events.ManagedCallEventArgs;
        }
    }

    #endregion

    #region PublicAPIToExternalAPI

    /// <summary>
    /// Public-to-proxy direction. The proxy comes from the object itself through getProxy, called
    /// via the Element base type. The as cast yields null if that proxy is not a FamilySymbolProxy.
    /// No runtime map is consulted here, unlike in the ToPublic methods.
    /// </summary>
    internal static void ToProxyFamilySymbol(Autodesk.Revit.DB.FamilySymbol pPublicObj, ref Autodesk.Revit.Proxy.DB.FamilySymbolProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.FamilySymbolProxy;
    }

    #endregion

    #region PublicAPIToExternalAPI

    /// <summary>
    /// Same route as ToProxyFamilySymbol, through Element.getProxy, narrowed to ElementTypeProxy.
    /// </summary>
    internal static void ToProxyElementType(Autodesk.Revit.DB.ElementType pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementTypeProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.ElementTypeProxy;
    }

    #endregion

    #region PublicAPIToExternalAPI

    /// <summary>
    /// Here getProxy is called on the public type directly and its result is assigned without a
    /// cast, so that call's return type fixes the proxy type.
    /// </summary>
    internal static void ToProxyUISaveAsOptions(Autodesk.Revit.UI.UISaveAsOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }

    #endregion

    #region PublicAPIToExternalAPI

    internal static void ToProxyFabricationServiceButton(Autodesk.Revit.DB.FabricationServiceButton pPublicObj, ref Autodesk.Revit.Proxy.DB.FabricationServiceButtonProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }

    #endregion

    #region PublicAPIToExternalAPI

    internal static void ToProxyFabricationItemFile(Autodesk.Revit.DB.FabricationItemFile pPublicObj, ref Autodesk.Revit.Proxy.DB.FabricationItemFileProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }

    #endregion

    #region PublicAPIToExternalAPI

    internal static void ToProxyFormatOptions(Autodesk.Revit.DB.FormatOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.FormatOptionsProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }

    #endregion

    #region PublicAPIToExternalAPI

    /// <summary>
    /// Produces the same proxy as ToProxyFabricationPartSizeMap below. The result comes from
    /// getProxy on the public object, whatever tag is passed.
    /// </summary>
    internal static void ToProxyFabricationPartSizeMapWithTag(Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap pPublicObj, ref Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }

    #endregion

    #region ExternalAPIToPublicAPI

    /// <summary>
    /// Same pattern for the mechanical pressure-drop data item. A null creator leaves the caller's
    /// existing value in place rather than clearing it.
    /// </summary>
    internal static void ToPublicDuctFittingAndAccessoryPressureDropUIDataItem(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy pProxyObj,
    ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicExternalDataManagerCommand(Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerCommand pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.ExternalDataManagerCommand;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    /// <summary>
    /// Reverse of ToProxyFabricationPartSizeMap: a size map that went out as a proxy comes back
    /// through the runtime map's creator.
    /// </summary>
    internal static void ToPublicFabricationPartSizeMap(Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy pProxyObj, ref Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicExternalDataManagerDataItem(Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerDataItem pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.ExternalDataManagerDataItem;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicExternalDataManagerTool(Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerTool pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.ExternalDataManagerTool;
        }
    }

    #endregion

    #region PublicAPIToExternalAPI

    internal static void ToProxyExternalResourceLoadData(Autodesk.Revit.DB.ExternalResourceLoadData pPublicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }

    #endregion

    #region ExternalAPIToPublicAPI

    /// <summary>
    /// Paired with ToProxyExternalResourceLoadData above, so load data can cross in both
    /// directions.
    /// </summary>
    internal static void ToPublicExternalResourceLoadData(Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy pProxyObj, ref Autodesk.Revit.DB.ExternalResourceLoadData pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.DB.ExternalResourceLoadData;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicReference(Autodesk.Revit.Proxy.DB.ReferenceProxy pProxyObj, ref Autodesk.Revit.DB.Reference pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.DB.Reference;
        }
    }

    #endregion

    #region PublicAPIToExternalAPI

    /// <summary>
    /// Reference goes through the APIObject base for getProxy, not through Element. A proxy of any
    /// other type becomes null through the as cast.
    /// </summary>
    internal static void ToProxyReference(Autodesk.Revit.DB.Reference pPublicObj, ref Autodesk.Revit.Proxy.DB.ReferenceProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = ((Autodesk.Revit.DB.APIObject)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.ReferenceProxy;
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicNumberingFilterInfo(Autodesk.Revit.Proxy.UI.NumberingFilterInfoProxy pProxyObj, ref Autodesk.Revit.UI.NumberingFilterInfo pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.NumberingFilterInfo;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicPipeFittingAndAccessoryPressureDropUIDataItem(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy pProxyObj,
    ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicProjectBrowserItemInfo(Autodesk.Revit.Proxy.UI.ProjectBrowserItemInfoProxy pProxyObj, ref Autodesk.Revit.UI.ProjectBrowserItemInfo pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.ProjectBrowserItemInfo;
        }
    }

    #endregion

    #region ExternalAPIToPublicAPI

    internal static void ToPublicRevitFileInfo(Autodesk.Revit.Proxy.UI.RevitFileInfoProxy pProxyObj, ref Autodesk.Revit.UI.RevitFileInfo pPublicObj)
    {
        if (null == pProxyObj)
        {
            pPublicObj = null;
            return;
        }
        var publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (null != publicAPICreator)
        {
            pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.UI.RevitFileInfo;
        }
    }

    #endregion

    #region PublicAPIToExternalAPI

    internal static void ToProxyLinkLoadResult(Autodesk.Revit.DB.LinkLoadResult pPublicObj, ref Autodesk.Revit.Proxy.DB.LinkLoadResultProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }

    #endregion

    #region PublicAPIToExternalAPI

    internal static void ToProxyFabricationPartSizeMap(Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap pPublicObj, ref Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy pProxyObj)
    {
        if (null == pPublicObj)
        {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }

    #endregion

    #region #pragma
	/// <summary>
	/// Windows EncodePointer returns the pointer scrambled with a per-process secret. The value
	/// must pass through DecodePointer before it can be used as an address. The at-exit setup below
	/// stores only encoded pointers.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// The C++ sized and plain operator delete: frees memory that operator new handed out.
    /// </summary>
    internal unsafe static void delete(void* p0, ulong p1) => NativeMemory.Free(p0);

    /// <summary>
    /// Unsized form of delete. Like the sized form, it releases through NativeMemory.Free, which
    /// does nothing when given a null pointer.
    /// </summary>
    internal unsafe static void delete(void* p0) => NativeMemory.Free(p0);

    /// <summary>
    /// The C runtime's _cexit runs registered exit handlers and flushes, without ending the
    /// process. ShutdownNative calls it only while kyc is set.
    /// </summary>
    [DllImport("ucrtbase.dll", EntryPoint="_cexit", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();
    #endregion

    #region MiscCRuntime

    /// <summary>
    /// Placement delete pairs with PlacementNew. Placement construction allocated nothing, so there
    /// is nothing to free and the body is empty.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, __clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// No memory is allocated. The caller's address comes back unchanged, so the object is built in
    /// storage that the caller owns and must release.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong _Align, void* _Where, __clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Rebuilds the GCHandle whose raw value sits in ModuleHandlePointer and returns it boxed as a
    /// ValueType. With a null pointer it returns null, not a default handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetStoredHandleObject()
    {
        if (Module1.ModuleHandlePointer != null)
        {
            return GCHandle.FromIntPtr(new IntPtr(Module1.ModuleHandlePointer));
        }
        return null;
    }

    /// <summary>
    /// Clears ModuleHandlePointer before passing the new object to pto. GetStoredHandleObject
    /// therefore returns null until that pointer is set again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void StoreHandleObject(object value)
    {
        Module1.ModuleHandlePointer = null;
        pto(value);
    }

    /// <summary>
    /// Reports whether ptp currently yields a lock object. The monitor and init-scope helpers below
    /// test this before touching the lock.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    [return:MarshalAs(UnmanagedType.U1)]
    internal static bool HasLockObject()
    {
        return ptp() != null;
    }

    /// <summary>
    /// Counts nested entries into initialisation. On the first call, when no lock object exists, it
    /// stores a new object and resets InitCount to 0 before the increment, leaving InitCount at 1.
    /// A second nested call raises it to 2.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterInitLock()
    {
        if (!HasLockObject())
        {
            StoreHandleObject(new object());
            Module1.InitCount = 0;
        }
        Module1.InitCount++;
    }

    /// <summary>
    /// Each call undoes one EnterInitLock. Example: after two enters InitCount is 2. The first exit
    /// leaves 1 and does nothing more; the second reaches 0 and calls ptq. Calls must stay paired,
    /// because an unmatched exit makes the count negative.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitInitLock()
    {
        Module1.InitCount--;
        if (Module1.InitCount == 0)
        {
            ptq();
        }
    }

    /// <summary>
    /// Locks on the object ptp returns, so that object must exist: Monitor.Enter throws
    /// ArgumentNullException for null. TryEnterMonitor checks for it first.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnterMonitor()
    {
        Monitor.Enter(ptp());
    }

    /// <summary>
    /// Must follow a successful EnterMonitor on the same thread. Monitor.Exit throws
    /// SynchronizationLockException when the caller does not hold the lock.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitMonitor()
    {
        Monitor.Exit(ptp());
    }

    /// <summary>
    /// Enters the monitor only when a lock object exists, and returns whether it did. A caller
    /// should release with TryExitMonitor or ExitMonitor only after a true result.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    [return:MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterMonitor()
    {
        bool entered = false;
        if (HasLockObject())
        {
            EnterMonitor();
            entered = true;
        }
        return entered;
    }

    /// <summary>
    /// Mirror of TryEnterMonitor: exits only when the lock object exists, and returns false
    /// otherwise.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    [return:MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitMonitor()
    {
        bool exited = false;
        if (HasLockObject())
        {
            ExitMonitor();
            exited = true;
        }
        return exited;
    }

    /// <summary>
    /// Always raises InitCount through EnterInitLock, then reports whether a lock object is
    /// present. ExitInitScope must balance this call even when the result is false, because the
    /// count was raised either way.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    [return:MarshalAs(UnmanagedType.U1)]
    internal static bool EnterInitScope()
    {
        EnterInitLock();
        return HasLockObject();
    }

    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static void ExitInitScope()
    {
        ExitInitLock();
    }

    /// <summary>
    /// When the init scope is entered, allocates 256 bytes with AllocHGlobal and stores the block
    /// in kwm in EncodePointer form. kwq starts equal to kwm and kwn is set to 32. Returns 1 after
    /// setup, and 0 when EnterInitScope reports no lock object. AllocHGlobal throws
    /// OutOfMemoryException rather than returning null when memory is short.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (EnterInitScope() == expected)
        {
            var token = Marshal.AllocHGlobal(256);
            Module1.kwm = (delegate*<void>*)EncodePointer(token.ToPointer());
            Module1.kwq = Module1.kwm;
            Module1.kwn = 32UL;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup for the app-domain list: begin and end start equal, so the list is empty, with a
    /// capacity of 32 entries. Unlike _initatexit_m, it returns 1 whether or not the scope was
    /// entered.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
        bool expected = true;
        if (EnterInitScope() == expected)
        {
            var token = Marshal.AllocHGlobal(256);
            Module1.__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(token.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 32UL;
        }
        return 1;
    }

    /// <summary>
    /// Widens the int count to ulong and forwards to the same-named overload that takes an unsigned
    /// count. The count must not be negative: in the default unchecked context, -1 becomes
    /// 18446744073709551615.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
    {
        __ehvec_dtor(ptr, size, (ulong)count, destructor);
    }

    /// <summary>
    /// Used when cleanup after a failed load throws as well. Both exceptions travel inside one
    /// ModuleLoadExceptionHandlerException with a fixed message, so the first cause stays attached
    /// next to the second error.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    /// <summary>
    /// InitializeModuleLoad uses this overload, passing the current load message and the caught
    /// exception as the inner exception.
    /// </summary>
    internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// RegisterUnloadEvents adds OnAppDomainUnloading through this method.
    /// </summary>
    internal static void RegisterUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// True only for reason values above 1, such as 2 or 3; values 0 and 1 give false.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        return __scrt_native_dllmain_reason > 1u;
    }

    /// <summary>
    /// Ignores the cookie and returns 0. GC.KeepAlive receives a boxed copy of int.MaxValue, so
    /// only that temporary box is kept alive.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int KeepObjectAlive(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True in two cases: puj() holds and kxz is false, or puk() holds, kyf is false and the native
    /// startup state still equals its default. The || short-circuits, so puk is not called when the
    /// first case already holds.
    /// </summary>
    [SecuritySafeCritical]
    [return:MarshalAs(UnmanagedType.U1)]
    internal static bool CanInitializeModule()
    {
        return (puj() && !Module1.kxz) || (puk() && !Module1.kyf && __scrt_current_native_startup_state == default(__scrt_native_startup_state));
    }

    [return:MarshalAs(UnmanagedType.U1)]
    internal static bool IsStartupComplete()
    {
        return Module1.kxx;
    }

    /// <summary>
    /// This method and the following Reset methods each return one state field to zero, false or
    /// default(Progress), without touching the others.
    /// </summary>
    internal static void ResetPendingUnloads()
    {
        Module1.PendingUnloads = 0;
    }

    internal static void ResetUnloadStarted()
    {
        Module1.UnloadStarted = 0;
    }

    internal static void ResetIsExiting()
    {
        Module1.IsExiting = false;
    }

    internal static void ResetLoadProgress()
    {
        Module1.LoadProgress = default(Progress);
    }

    internal static void ResetStartupProgress()
    {
        Module1.StartupProgress = default(Progress);
    }

    internal static void ResetUnloadProgress()
    {
        Module1.UnloadProgress = default(Progress);
    }

    internal static void ResetShutdownProgress()
    {
        Module1.ShutdownProgress = default(Progress);
    }

    /// <summary>
    /// Stores the failure text in the load-message handle before calling pun. If pun throws, a
    /// caller that reads GetModuleLoadMessage reports this step.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* languageSupport)
    {
        SetModuleLoadMessage((csj*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        pun();
    }

    /// <summary>
    /// Same pattern: the message is set first, then OnAppDomainUnloading is registered with the
    /// module uninitializer. A failure here therefore carries the unload-registration text.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void RegisterUnloadEvents(LanguageSupport* languageSupport)
    {
        SetModuleLoadMessage((csj*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializer(new EventHandler(OnAppDomainUnloading));
    }

    [SecurityCritical]
    internal static void NotifyAppExit()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Order matters. _exit_callback runs first, then kxz is cleared. When kyc is set, _cexit runs,
    /// the native startup state returns to its default and kyc is cleared, so a second call skips
    /// _cexit. kyf is cleared in every case. The cookie is ignored and the result is 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int ShutdownNative(void* cookie)
    {
        _exit_callback();
        Module1.kxz = false;
        if (Module1.kyc)
        {
            _cexit();
            Module1.__scrt_current_native_startup_state = default(__scrt_native_startup_state);
            Module1.kyc = false;
        }
        Module1.kyf = false;
        return 0;
    }

    /// <summary>
    /// Acts only when PendingUnloads is non-zero and UnloadStarted was 0; Interlocked.Exchange
    /// returns the old flag, so only the first caller sees 0. It then decrements kya, calls
    /// NotifyAppExit in every case, and calls pve only when the decrement reached zero. Example: if
    /// kya is 1 it becomes 0 and pve runs; if kya is 2 it becomes 1 and pve does not run.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnAppDomainUnloading(object sender, EventArgs e)
    {
        if (Module1.PendingUnloads != 0 && Interlocked.Exchange(ref Module1.UnloadStarted, 1) == 0)
        {
            // The zero test uses the value Interlocked.Decrement returns, not a later read, so two
            // threads cannot both see zero.
            bool reachedZero = Interlocked.Decrement(ref Module1.kya) == 0;
            NotifyAppExit();
            if (reachedZero)
            {
                pve();
            }
        }
    }

    /// <summary>
    /// Undoes the count raised in InitializeModuleLoad with the same steps as OnAppDomainUnloading,
    /// but without its guards. Any exception thrown along the way is wrapped together with
    /// innerException through ThrowNestedModuleLoadException. That nested exception then replaces
    /// the load error the caller was about to throw.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ReleaseAfterFailure(LanguageSupport* languageSupport, Exception innerException)
    {
        try
        {
            bool reachedZero = Interlocked.Decrement(ref Module1.kya) == 0;
            NotifyAppExit();
            if (reachedZero)
            {
                pve();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
    }

    /// <summary>
    /// Gives the LanguageSupport block a fresh GCHandle through AllocateGCHandle and returns the
    /// same pointer, so the call can be used inline.
    /// </summary>
    [SecurityCritical]
    internal static unsafe LanguageSupport* AllocateNativeHandle(LanguageSupport* languageSupport)
    {
        AllocateGCHandle((csj*)languageSupport);
        return languageSupport;
    }

    /// <summary>
    /// Releases that handle. The slot is zeroed, so GetModuleLoadMessage must not be called on it
    /// afterwards.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void FreeNativeHandle(LanguageSupport* languageSupport)
    {
        FreeGCHandle((csj*)languageSupport);
    }

    /// <summary>
    /// Runs the module load through pvb, with bookkeeping on the load count. On any exception, the
    /// count is released if it was raised, and then a ModuleLoadException carrying the current load
    /// message and the caught exception is thrown.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void InitializeModuleLoad(LanguageSupport* languageSupport)
    {
        bool countRaised = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetModuleLoadMessage((csj*)languageSupport, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // The increment sits in the finally of an empty try inside a constrained region.
                // Such a finally is not interrupted by a thread abort, so kya and countRaised
                // always change together.
                Interlocked.Increment(ref Module1.kya);
                countRaised = true;
            }
            pvb(languageSupport);
        }
        catch (Exception ex)
        {
            if (countRaised)
            {
                ReleaseAfterFailure(languageSupport, ex);
            }
            // The message is read at this point, so any text stored by code running under pvb
            // replaces the generic message set above.
            ThrowModuleLoadExceptionWithInner(GetModuleLoadMessage((csj*)languageSupport), ex);
        }
    }

    /// <summary>
    /// The first 8 bytes at handle hold a GCHandle value written by AllocateGCHandle, and its
    /// Target is returned as a string. After FreeGCHandle that value is 0, and GCHandle.FromIntPtr
    /// throws InvalidOperationException for zero.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string GetModuleLoadMessage(csj* handle)
    {
        return (string)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
    }

    /// <summary>
    /// Replaces the target of the existing handle instead of allocating a new one, so the value
    /// stored at handle stays the same. Returns handle so calls can be chained.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe csj* SetModuleLoadMessage(csj* handle, string message)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gcHandle.Target = message;
        return handle;
    }

    /// <summary>
    /// Frees the handle, then writes 0 into the slot so no later lookup can reach the freed value.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGCHandle(csj* handle)
    {
        GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its value as 64 bits in the slot.
    /// SetModuleLoadMessage fills in the target later.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe csj* AllocateGCHandle(csj* handle)
    {
        *(long*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handle;
    }

    /// <summary>
    /// ThisModule serves only to reach the module that defines it. That module's ModuleHandle
    /// resolves tokens in ResolveMethodPointer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The incoming pointer value is treated as a metadata token, not an address. It is cast to
    /// int, keeping the low 32 bits, resolved to a method of this module, and replaced by that
    /// method's native entry point.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        return (delegate*<void*>)(void*)GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
    }

    #endregion
}

#pragma warning disable CS0436
namespace vc.cppcli.attributes.bh
{
    /// <summary>
    /// Assembly-level marker that may be applied several times. The constructor keeps nothing from
    /// its argument, so the attribute conveys meaning only through its presence.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute
    {
        public CppInlineNamespaceAttribute(string varref)
        {
        }
    }
}

namespace vc.cppcli.modopts
{
    /// <summary>
    /// This class and the two after it have no members; only their type identity is available to
    /// code that refers to them.
    /// </summary>
    internal class IsChar16_t
    {
    }

    internal class IsChar32_t
    {
    }

    internal class ThisPointer
    {
    }
}
#pragma warning restore CS0436
