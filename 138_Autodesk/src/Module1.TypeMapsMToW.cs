/*
 * Connects public Revit API types with their proxy counterparts through static methods of a
 * partial Module1 class. These methods come in a few fixed shapes. Register methods pass a public
 * type and its proxy type, in that order, to PublicAPITypeMap.registerPublicTypeMap. Creator
 * methods take a proxy as a plain object and return a new public instance built on it. For
 * callback interfaces, ProxyToPublic and PublicToProxy convert in both directions, unwrapping an
 * object that already came from the other side instead of wrapping it again, while
 * CreateWrapperCreator and InvokeActivator call create on the interface's wrapper creator type. No
 * fields are declared here; any lasting state lives in PublicAPITypeMap and
 * MapOfManagedWrapperCreators.
 */
using System;
using jw = Autodesk.Revit.Proxy;

using Autodesk.Revit;

//record the type to generate public type map
internal partial class Module1
{
	/// <summary>
	/// Only a type pair is recorded for MacroManagerUI, with no Creator beside it, so this
	/// registration is the one link the file makes between the two types.
	/// </summary>
	internal static void MacroManagerUI_MacroManagerUIProxy_Register()
	{
		// typeof resolves the proxy class at compile time, so renaming or moving that class breaks
		// the build rather than this registration.
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.MacroManagerUIProxy);
		// The public type goes first and the proxy type second; every Register method in this file
		// keeps that argument order.
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.MacroManagerUI), proxyType);
	}


  /// <summary>
  /// Wraps a proxy handed over as object in a new public MacroManagerUIData. The argument goes to
  /// the constructor unchecked, so what happens on null, or on a proxy of another type, is up to
  /// that constructor.
  /// </summary>
  internal static object MacroManagerUIData_MacroManagerUIDataProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.MacroManagerUIData(pProxy);
  }
	/// <summary>
	/// Pairs MacroManagerUIData with MacroManagerUIDataProxy, the same public type the creator just
	/// above constructs.
	/// </summary>
	internal static void MacroManagerUIData_MacroManagerUIDataProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.MacroManagerUIDataProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.MacroManagerUIData), proxyType);
	}


  /// <summary>
  /// Event argument objects follow the same pattern as data objects. Every call builds a separate
  /// MacroUpdatedEventArgs, so two calls with the same proxy give two distinct public objects.
  /// </summary>
  internal static object MacroUpdatedEventArgs_MacroUpdatedEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.MacroUpdatedEventArgs(pProxy);
  }
	/// <summary>
	/// Event args types sit under UI.Events and their proxies under Proxy.UI.Events; the
	/// registration mirrors that namespace for namespace.
	/// </summary>
	internal static void MacroUpdatedEventArgs_MacroUpdatedEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.MacroUpdatedEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.MacroUpdatedEventArgs), proxyType);
	}


  /// <summary>
  /// Same shape as the other creators, object in and object out, so all creators share one
  /// signature whatever public type they build.
  /// </summary>
  internal static object ManagedCallEventArgs_ManagedCallEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.ManagedCallEventArgs(pProxy);
  }
	/// <summary>
	/// Registers ManagedCallEventArgs with its proxy from the matching Proxy.UI.Events namespace.
	/// </summary>
	internal static void ManagedCallEventArgs_ManagedCallEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.ManagedCallEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ManagedCallEventArgs), proxyType);
	}


  /// <summary>
  /// Builds the public Selection type, which lives in the UI.Selection namespace under the same
  /// name as that namespace.
  /// </summary>
  internal static object Selection_SelectionProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Selection.Selection(pProxy);
  }
	/// <summary>
	/// The proxy is Proxy.UI.Selection.SelectionProxy, keeping the public namespace path under
	/// Proxy.
	/// </summary>
	internal static void Selection_SelectionProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Selection.SelectionProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Selection.Selection), proxyType);
	}


	/// <summary>
	/// NameDialogHelper gets a registration only; its proxy lives in Proxy.UI.DialogHelper.
	/// </summary>
	internal static void NameDialogHelper_NameDialogHelperProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.DialogHelper.NameDialogHelperProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DialogHelper.NameDialogHelper), proxyType);
	}


  /// <summary>
  /// Dialog option types are taken from DB.DialogOptions rather than UI, even though they sit among
  /// UI types here; this creator builds NameDialogOptions from that namespace.
  /// </summary>
  internal static object NameDialogOptions_NameDialogOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.DB.DialogOptions.NameDialogOptions(pProxy);
  }
	/// <summary>
	/// Its proxy type comes from Proxy.DB.DialogOptions, matching the public DB namespace rather
	/// than a UI one.
	/// </summary>
	internal static void NameDialogOptions_NameDialogOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.DB.DialogOptions.NameDialogOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.DB.DialogOptions.NameDialogOptions), proxyType);
	}


  /// <summary>
  /// Each call returns a new NewDraftingViewDialogOptions; this method keeps no cache of earlier
  /// results.
  /// </summary>
  internal static object NewDraftingViewDialogOptions_NewDraftingViewDialogOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.DB.DialogOptions.NewDraftingViewDialogOptions(pProxy);
  }
	internal static void NewDraftingViewDialogOptions_NewDraftingViewDialogOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.DB.DialogOptions.NewDraftingViewDialogOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.DB.DialogOptions.NewDraftingViewDialogOptions), proxyType);
	}


  /// <summary>
  /// Same as the drafting view creator above, but for NewPlanViewDialogOptions from
  /// DB.DialogOptions.
  /// </summary>
  internal static object NewPlanViewDialogOptions_NewPlanViewDialogOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.DB.DialogOptions.NewPlanViewDialogOptions(pProxy);
  }
	internal static void NewPlanViewDialogOptions_NewPlanViewDialogOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.DB.DialogOptions.NewPlanViewDialogOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.DB.DialogOptions.NewPlanViewDialogOptions), proxyType);
	}

    //Map functions for interface class: Autodesk.Revit.UI.INumberingUICallback

    internal static void INumberingUICallback_ProxyToPublic(jw.UI.INumberingUICallbackBase pProxy, ref Autodesk.Revit.UI.INumberingUICallback pPublic)
    {
        // A null proxy skips everything, so pPublic keeps whatever value the caller passed in;
        // INumberingUICallback_PublicToProxy, by contrast, writes null out for null input. The jw
        // prefix is the alias for Autodesk.Revit.Proxy declared at the top.
        if (pProxy != null)
        {
            // The as cast tests whether this proxy is a managed wrapper, made on the managed side
            // around a public callback object. For any other proxy the cast gives null and control
            // moves to the else branch.
            Autodesk.Revit.UI.INumberingUICallbackManagedWrapper managed_wrapper = pProxy as Autodesk.Revit.UI.INumberingUICallbackManagedWrapper;
            if (null != managed_wrapper)
            {
                //the proxy wraps a managed object: return that object
                object managedObj = managed_wrapper.getManagedINumberingUICallback();
                // A wrapper that yields null leaves pPublic untouched. Otherwise the as cast gives
                // null if the object does not implement INumberingUICallback, so pPublic may still
                // be set to null here.
                if (null != managedObj)
                {
                    pPublic = managedObj as Autodesk.Revit.UI.INumberingUICallback;
                }
            }
            else
            {
                // Any other proxy is wrapped in a new INumberingUICallbackProxy, built on the
                // proxy viewed as an INumberingUICallbackNativeWrapper. A fresh public wrapper is
                // made on every call, even for a proxy seen before.
                pPublic = new Autodesk.Revit.UI.INumberingUICallbackProxy(pProxy as jw.UI.INumberingUICallbackNativeWrapper);
            }
        }
    }

	/// <summary>
	/// Inverse of INumberingUICallback_ProxyToPublic. A callback that went out as a managed wrapper
	/// comes back from ProxyToPublic as the original object, and a native callback that came in as
	/// INumberingUICallbackProxy is unwrapped here. Either way, a round trip returns the object it
	/// started with instead of stacking wrappers.
	/// </summary>
	internal static void INumberingUICallback_PublicToProxy(Autodesk.Revit.UI.INumberingUICallback pPublic, ref jw.UI.INumberingUICallbackBase pProxy)
	{
		// Null in gives null out, overwriting whatever pProxy held.
		if (pPublic == null)
			pProxy = null;
		else
		{
			// An INumberingUICallbackProxy already stands for a proxy object, so it must be
			// recognised before the wrapper path. Wrapping it would put a managed wrapper around a
			// public wrapper around that proxy.
			Autodesk.Revit.UI.INumberingUICallbackProxy public_proxy = pPublic as Autodesk.Revit.UI.INumberingUICallbackProxy;

			// Any other public object goes to MapOfManagedWrapperCreators, keyed by the interface
			// type INumberingUICallback and not by the object's own class. The result is cast with
			// as, so pProxy becomes null if what comes back is not an INumberingUICallbackBase.
			if (null != public_proxy)
			{
				//the public wrapper type is INumberingUICallbackProxy: we should get and return the underlying proxy
					pProxy = public_proxy.getProxyAsINumberingUICallbackBase();
			}
			else
			{
				//otherwise create or get the managed wrapper
				pProxy = MapOfManagedWrapperCreators.createManagedWrapper(pPublic, typeof(Autodesk.Revit.UI.INumberingUICallback)) as jw.UI.INumberingUICallbackBase;
			}
		}
	}

	/// <summary>
	/// Calls create on the interface's wrapper creator type and ignores any result;
	/// INumberingUICallback_InvokeActivator makes the same call.
	/// </summary>
	internal static void INumberingUICallback_CreateWrapperCreator()
	{
			Autodesk.Revit.UI.INumberingUICallbackInterfaceWrapperCreator.create();
	}

	/// <summary>
	/// Runs the same create call, then returns pInvokeActivator unchanged. The pointer is neither
	/// read nor dereferenced; the method needs unsafe only because its parameter and return types
	/// are pointers.
	/// </summary>
	internal static unsafe j.INumberingUICallbackInterfaceWrapperCreatorConstructor* INumberingUICallback_InvokeActivator(j.INumberingUICallbackInterfaceWrapperCreatorConstructor* 
        pInvokeActivator)
	{
			Autodesk.Revit.UI.INumberingUICallbackInterfaceWrapperCreator.create();
			return pInvokeActivator;
	}

  /// <summary>
  /// Builds the public NumberingFilterInfo from the UI namespace around the proxy passed in.
  /// </summary>
  internal static object NumberingFilterInfo_NumberingFilterInfoProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.NumberingFilterInfo(pProxy);
  }
	internal static void NumberingFilterInfo_NumberingFilterInfoProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.NumberingFilterInfoProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.NumberingFilterInfo), proxyType);
	}


  /// <summary>
  /// NumberingUIManager is built like the data types, by passing the proxy straight to its
  /// constructor.
  /// </summary>
  internal static object NumberingUIManager_NumberingUIManagerProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.NumberingUIManager(pProxy);
  }
	internal static void NumberingUIManager_NumberingUIManagerProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.NumberingUIManagerProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.NumberingUIManager), proxyType);
	}


  /// <summary>
  /// Wraps the entered event's proxy; this creator and the exited one below differ only in the type
  /// they build.
  /// </summary>
  internal static object OptimizeAnnotationsEditModeEnteredEventArgs_OptimizeAnnotationsEditModeEnteredEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs(pProxy);
  }
	internal static void OptimizeAnnotationsEditModeEnteredEventArgs_OptimizeAnnotationsEditModeEnteredEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs), proxyType);
	}


  internal static object OptimizeAnnotationsEditModeExitedEventArgs_OptimizeAnnotationsEditModeExitedEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs(pProxy);
  }
	/// <summary>
	/// Registers the exited event args; the entered and exited types each keep their own pair, so
	/// neither stands in for the other.
	/// </summary>
	internal static void OptimizeAnnotationsEditModeExitedEventArgs_OptimizeAnnotationsEditModeExitedEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeExitedEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs), proxyType);
	}

    //Map functions for interface class: Autodesk.Revit.UI.IParamDefExternalButtonUIProvider

	internal static void IParamDefExternalButtonUIProvider_CreateWrapperCreator()
	{
			// Same create call as INumberingUICallback_CreateWrapperCreator, aimed at the
			// IParamDefExternalButtonUIProvider wrapper creator. In this block the helpers come
			// before the conversions, an order that has no effect on behaviour.
			Autodesk.Revit.UI.IParamDefExternalButtonUIProviderInterfaceWrapperCreator.create();
	}

	/// <summary>
	/// Mirrors INumberingUICallback_InvokeActivator: create is called, and the given pointer is
	/// returned as it came in.
	/// </summary>
	internal static unsafe j.IParamDefExternalButtonUIProviderInterfaceWrapperCreatorConstructor* IParamDefExternalButtonUIProvider_InvokeActivator(j.IParamDefExternalButtonUIProviderInterfaceWrapperCreatorConstructor* 
        pInvokeActivator)
	{
			Autodesk.Revit.UI.IParamDefExternalButtonUIProviderInterfaceWrapperCreator.create();
			return pInvokeActivator;
	}

	/// <summary>
	/// Same outcomes as INumberingUICallback_ProxyToPublic, for this provider interface. A null
	/// proxy leaves pPublic as passed in, a managed wrapper gives back the object it holds, and any
	/// other proxy gets a new IParamDefExternalButtonUIProviderProxy.
	/// </summary>
	internal static void IParamDefExternalButtonUIProvider_ProxyToPublic(jw.UI.IParamDefExternalButtonUIProviderBase pProxy, ref Autodesk.Revit.UI.IParamDefExternalButtonUIProvider pPublic)
	{
		if (pProxy != null)
		{
			Autodesk.Revit.UI.IParamDefExternalButtonUIProviderManagedWrapper managed_wrapper = pProxy as Autodesk.Revit.UI.IParamDefExternalButtonUIProviderManagedWrapper;
			if (null != managed_wrapper)
			{
				//the proxy wraps a managed object: return that object
				object managedObj = managed_wrapper.getManagedIParamDefExternalButtonUIProvider();
				// pPublic is written only when the wrapper yields an object; a null object leaves
				// the caller's value in place.
				if (null != managedObj)
				{
					pPublic = managedObj as Autodesk.Revit.UI.IParamDefExternalButtonUIProvider;
				}
			}
			else
			{
				// The proxy is handed over as an IParamDefExternalButtonUIProviderNativeWrapper
				// through an as cast, the native counterpart of the managed wrapper tested above.
				pPublic = new Autodesk.Revit.UI.IParamDefExternalButtonUIProviderProxy(pProxy as jw.UI.IParamDefExternalButtonUIProviderNativeWrapper);
			}
		}
	}

	/// <summary>
	/// Undoes IParamDefExternalButtonUIProvider_ProxyToPublic. A public provider that is itself an
	/// IParamDefExternalButtonUIProviderProxy yields its underlying proxy, and any other provider
	/// is wrapped through MapOfManagedWrapperCreators with the interface type as key.
	/// </summary>
	internal static void IParamDefExternalButtonUIProvider_PublicToProxy(Autodesk.Revit.UI.IParamDefExternalButtonUIProvider pPublic, ref jw.UI.IParamDefExternalButtonUIProviderBase pProxy)
	{
		// A null provider always sets pProxy to null, whatever it held before.
		if (pPublic == null)
			pProxy = null;
		else
		{
			// Testing for the public proxy type first keeps the round trip from adding a layer of
			// wrapping each time a provider crosses back.
			Autodesk.Revit.UI.IParamDefExternalButtonUIProviderProxy public_proxy = pPublic as Autodesk.Revit.UI.IParamDefExternalButtonUIProviderProxy;

			if (null != public_proxy)
			{
				//the public wrapper type is IParamDefExternalButtonUIProviderProxy: we should get and return the underlying proxy
					pProxy = public_proxy.getProxyAsIParamDefExternalButtonUIProviderBase();
			}
			else
			{
				//otherwise create or get the managed wrapper
				pProxy = MapOfManagedWrapperCreators.createManagedWrapper(pPublic, typeof(Autodesk.Revit.UI.IParamDefExternalButtonUIProvider)) as jw.UI.IParamDefExternalButtonUIProviderBase;
			}
		}
	}

  /// <summary>
  /// The registry class is wrapped like any data object, with one new instance per call.
  /// </summary>
  internal static object ParamDefExternalButtonUIProviderRegistry_ParamDefExternalButtonUIProviderRegistryProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.ParamDefExternalButtonUIProviderRegistry(pProxy);
  }
	internal static void ParamDefExternalButtonUIProviderRegistry_ParamDefExternalButtonUIProviderRegistryProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ParamDefExternalButtonUIProviderRegistryProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ParamDefExternalButtonUIProviderRegistry), proxyType);
	}


  /// <summary>
  /// The item and UIData types from UI.Plumbing each get their own creator and registration; the
  /// item creator comes first.
  /// </summary>
  internal static object PipeFittingAndAccessoryPressureDropUIDataItem_PipeFittingAndAccessoryPressureDropUIDataItemProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem(pProxy);
  }
	internal static void PipeFittingAndAccessoryPressureDropUIDataItem_PipeFittingAndAccessoryPressureDropUIDataItemProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem), proxyType);
	}


  internal static object PipeFittingAndAccessoryPressureDropUIData_PipeFittingAndAccessoryPressureDropUIDataProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData(pProxy);
  }
	internal static void PipeFittingAndAccessoryPressureDropUIData_PipeFittingAndAccessoryPressureDropUIDataProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData), proxyType);
	}


	/// <summary>
	/// PointCloudSnappingUtilities is registered without a Creator; the map entry is the only link
	/// this file makes for it.
	/// </summary>
	internal static void PointCloudSnappingUtilities_PointCloudSnappingUtilitiesProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.PointCloudSnappingUtilitiesProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.PointCloudSnappingUtilities), proxyType);
	}


  /// <summary>
  /// Builds the public ProjectBrowserItemInfo for a proxy. Of the ProjectBrowser types here, only
  /// this one and ProjectBrowserOptions have a Creator.
  /// </summary>
  internal static object ProjectBrowserItemInfo_ProjectBrowserItemInfoProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.ProjectBrowserItemInfo(pProxy);
  }
	internal static void ProjectBrowserItemInfo_ProjectBrowserItemInfoProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ProjectBrowserItemInfoProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ProjectBrowserItemInfo), proxyType);
	}


	/// <summary>
	/// ProjectBrowserDataProvider gets only a type pair.
	/// </summary>
	internal static void ProjectBrowserDataProvider_ProjectBrowserDataProviderProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ProjectBrowserDataProviderProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ProjectBrowserDataProvider), proxyType);
	}


  internal static object ProjectBrowserOptions_ProjectBrowserOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.ProjectBrowserOptions(pProxy);
  }
	internal static void ProjectBrowserOptions_ProjectBrowserOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ProjectBrowserOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ProjectBrowserOptions), proxyType);
	}


	/// <summary>
	/// Another registration-only type, with its proxy directly under Proxy.UI.
	/// </summary>
	internal static void ProjectParamsDlgUtils_ProjectParamsDlgUtilsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ProjectParamsDlgUtilsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ProjectParamsDlgUtils), proxyType);
	}


  /// <summary>
  /// Builds ProjectVisibilityOptionsChangedEventArgs from the UI.Events namespace around the given
  /// proxy.
  /// </summary>
  internal static object ProjectVisibilityOptionsChangedEventArgs_ProjectVisibilityOptionsChangedEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs(pProxy);
  }
	internal static void ProjectVisibilityOptionsChangedEventArgs_ProjectVisibilityOptionsChangedEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.ProjectVisibilityOptionsChangedEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs), proxyType);
	}


  /// <summary>
  /// Each call produces a separate PromptForFamilyInstancePlacementOptions around the proxy.
  /// </summary>
  internal static object PromptForFamilyInstancePlacementOptions_PromptForFamilyInstancePlacementOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions(pProxy);
  }
	internal static void PromptForFamilyInstancePlacementOptions_PromptForFamilyInstancePlacementOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions), proxyType);
	}


  /// <summary>
  /// RevitFileInfo and RecentFileProvider sit next to each other, but only RevitFileInfo has a
  /// Creator.
  /// </summary>
  internal static object RevitFileInfo_RevitFileInfoProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.RevitFileInfo(pProxy);
  }
	internal static void RevitFileInfo_RevitFileInfoProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.RevitFileInfoProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.RevitFileInfo), proxyType);
	}


	internal static void RecentFileProvider_RecentFileProviderProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.RecentFileProviderProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.RecentFileProvider), proxyType);
	}


  /// <summary>
  /// Same event args pattern, for RecentPinStatusChangedEventArgs.
  /// </summary>
  internal static object RecentPinStatusChangedEventArgs_RecentPinStatusChangedEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs(pProxy);
  }
	internal static void RecentPinStatusChangedEventArgs_RecentPinStatusChangedEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.RecentPinStatusChangedEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs), proxyType);
	}


	internal static void RenameDialogHelper_RenameDialogHelperProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.DialogHelper.RenameDialogHelperProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DialogHelper.RenameDialogHelper), proxyType);
	}


  /// <summary>
  /// RenameDialogOptions comes from DB.DialogOptions, while RenameDialogHelper just above is under
  /// UI.DialogHelper.
  /// </summary>
  internal static object RenameDialogOptions_RenameDialogOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.DB.DialogOptions.RenameDialogOptions(pProxy);
  }
	internal static void RenameDialogOptions_RenameDialogOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.DB.DialogOptions.RenameDialogOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.DB.DialogOptions.RenameDialogOptions), proxyType);
	}


  internal static object RevisionsOnSheetUIServiceData_RevisionsOnSheetUIServiceDataProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.RevisionsOnSheetUIServiceData(pProxy);
  }
	internal static void RevisionsOnSheetUIServiceData_RevisionsOnSheetUIServiceDataProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.RevisionsOnSheetUIServiceDataProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.RevisionsOnSheetUIServiceData), proxyType);
	}


  /// <summary>
  /// RevitCommandId is built straight from the proxy, like the option and data types.
  /// </summary>
  internal static object RevitCommandId_RevitCommandIdProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.RevitCommandId(pProxy);
  }
	internal static void RevitCommandId_RevitCommandIdProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.RevitCommandIdProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.RevitCommandId), proxyType);
	}


  internal static object RibbonButtonOptions_RibbonButtonOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.RibbonButtonOptions(pProxy);
  }
	internal static void RibbonButtonOptions_RibbonButtonOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.RibbonButtonOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.RibbonButtonOptions), proxyType);
	}


	/// <summary>
	/// RevitLinkUIUtils is registered with no Creator.
	/// </summary>
	internal static void RevitLinkUIUtils_RevitLinkUIUtilsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.RevitLinkUIUtilsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.RevitLinkUIUtils), proxyType);
	}


  /// <summary>
  /// SelectableInViewFilter is in UI.Selection beside Selection itself, and is built the same way.
  /// </summary>
  internal static object SelectableInViewFilter_SelectableInViewFilterProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Selection.SelectableInViewFilter(pProxy);
  }
	internal static void SelectableInViewFilter_SelectableInViewFilterProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Selection.SelectableInViewFilterProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Selection.SelectableInViewFilter), proxyType);
	}


  internal static object SelectionChangedEventArgs_SelectionChangedEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.SelectionChangedEventArgs(pProxy);
  }
	internal static void SelectionChangedEventArgs_SelectionChangedEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.SelectionChangedEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.SelectionChangedEventArgs), proxyType);
	}


  internal static object SelectionUIOptions_SelectionUIOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.SelectionUIOptions(pProxy);
  }
	internal static void SelectionUIOptions_SelectionUIOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SelectionUIOptions), proxyType);
	}


  /// <summary>
  /// SheetTitleDialogOptions is another DB.DialogOptions type built from its proxy.
  /// </summary>
  internal static object SheetTitleDialogOptions_SheetTitleDialogOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.DB.DialogOptions.SheetTitleDialogOptions(pProxy);
  }
	internal static void SheetTitleDialogOptions_SheetTitleDialogOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.DB.DialogOptions.SheetTitleDialogOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.DB.DialogOptions.SheetTitleDialogOptions), proxyType);
	}


  internal static object SiteLinkerUIData_SiteLinkerUIDataProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.SiteLinkerUIData(pProxy);
  }
	internal static void SiteLinkerUIData_SiteLinkerUIDataProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.SiteLinkerUIDataProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SiteLinkerUIData), proxyType);
	}


  internal static object SnappingServiceData_SnappingServiceDataProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.SnappingServiceData(pProxy);
  }
	internal static void SnappingServiceData_SnappingServiceDataProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SnappingServiceData), proxyType);
	}


  internal static object SyncWithScenarioData_SyncWithScenarioDataProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.SyncWithScenarioData(pProxy);
  }
	internal static void SyncWithScenarioData_SyncWithScenarioDataProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SyncWithScenarioData), proxyType);
	}


  /// <summary>
  /// SynchronizeWithCentralDialogOptions follows the same DB.DialogOptions pattern.
  /// </summary>
  internal static object SynchronizeWithCentralDialogOptions_SynchronizeWithCentralDialogOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.DB.DialogOptions.SynchronizeWithCentralDialogOptions(pProxy);
  }
	internal static void SynchronizeWithCentralDialogOptions_SynchronizeWithCentralDialogOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.DB.DialogOptions.SynchronizeWithCentralDialogOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.DB.DialogOptions.SynchronizeWithCentralDialogOptions), proxyType);
	}


	/// <summary>
	/// TableViewUIUtils has a registration only.
	/// </summary>
	internal static void TableViewUIUtils_TableViewUIUtilsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.TableViewUIUtilsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.TableViewUIUtils), proxyType);
	}


  /// <summary>
  /// TemporaryGraphicsCommandData is created from its proxy like the other UI data types.
  /// </summary>
  internal static object TemporaryGraphicsCommandData_TemporaryGraphicsCommandDataProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.TemporaryGraphicsCommandData(pProxy);
  }
	internal static void TemporaryGraphicsCommandData_TemporaryGraphicsCommandDataProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.TemporaryGraphicsCommandData), proxyType);
	}


  internal static object TextEditorOptions_TextEditorOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.TextEditorOptions(pProxy);
  }
	internal static void TextEditorOptions_TextEditorOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.TextEditorOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.TextEditorOptions), proxyType);
	}


  internal static object ThemeChangedEventArgs_ThemeChangedEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.ThemeChangedEventArgs(pProxy);
  }
	internal static void ThemeChangedEventArgs_ThemeChangedEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.ThemeChangedEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ThemeChangedEventArgs), proxyType);
	}


  internal static object ThinLinesOptions_ThinLinesOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.ThinLinesOptions(pProxy);
  }
	internal static void ThinLinesOptions_ThinLinesOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ThinLinesOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ThinLinesOptions), proxyType);
	}


  /// <summary>
  /// The Transferring and Transferred event args each get a creator and a registration; the two
  /// differ only in the type they name.
  /// </summary>
  internal static object TransferringProjectStandardsEventArgs_TransferringProjectStandardsEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.TransferringProjectStandardsEventArgs(pProxy);
  }
	internal static void TransferringProjectStandardsEventArgs_TransferringProjectStandardsEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.TransferringProjectStandardsEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.TransferringProjectStandardsEventArgs), proxyType);
	}


  internal static object TransferredProjectStandardsEventArgs_TransferredProjectStandardsEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.TransferredProjectStandardsEventArgs(pProxy);
  }
	internal static void TransferredProjectStandardsEventArgs_TransferredProjectStandardsEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.TransferredProjectStandardsEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.TransferredProjectStandardsEventArgs), proxyType);
	}

    //Map functions for interface class: Autodesk.Revit.DB.IOpenFromCloudCallback

	internal static void IOpenFromCloudCallback_PublicToProxy (Autodesk.Revit.DB.IOpenFromCloudCallback pPublic, ref jw.DB.IOpenFromCloudCallbackBase pProxy)
	{
		// Same unwrap-or-wrap logic as the UI converters, here for the DB interface
		// IOpenFromCloudCallback, whose proxy base sits under jw.DB rather than jw.UI. Null input
		// writes null to pProxy.
		if (pPublic == null)
			pProxy = null;
		else
		{
			// An IOpenFromCloudCallbackProxy is unwrapped to the proxy it carries instead of being
			// wrapped again.
			Autodesk.Revit.DB.IOpenFromCloudCallbackProxy public_proxy = pPublic as Autodesk.Revit.DB.IOpenFromCloudCallbackProxy;

			// Otherwise MapOfManagedWrapperCreators is asked with the interface type
			// IOpenFromCloudCallback as key, and an as cast turns a result of any other type into
			// null.
			if (null != public_proxy)
			{
				//the public wrapper type is IOpenFromCloudCallbackProxy: we should get and return the underlying proxy
					pProxy = public_proxy.getProxyAsIOpenFromCloudCallbackBase();
			}
			else
			{
				//otherwise create or get the managed wrapper
				pProxy = MapOfManagedWrapperCreators.createManagedWrapper(pPublic, typeof(Autodesk.Revit.DB.IOpenFromCloudCallback)) as jw.DB.IOpenFromCloudCallbackBase;
			}
		}
	}

  /// <summary>
  /// UIApplication is built with no caching here, so two calls on one proxy give two distinct
  /// UIApplication objects.
  /// </summary>
  internal static object UIApplication_UIApplicationProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.UIApplication(pProxy);
  }
	internal static void UIApplication_UIApplicationProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.UIApplicationProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIApplication), proxyType);
	}


  /// <summary>
  /// UIDocument is created and registered in the same way as UIApplication.
  /// </summary>
  internal static object UIDocument_UIDocumentProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.UIDocument(pProxy);
  }
	internal static void UIDocument_UIDocumentProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.UIDocumentProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIDocument), proxyType);
	}


	/// <summary>
	/// UIFabricationUtils and the UIPlumbingUtils entry below it are registration-only.
	/// </summary>
	internal static void UIFabricationUtils_UIFabricationUtilsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.UIFabricationUtilsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIFabricationUtils), proxyType);
	}


	internal static void UIPlumbingUtils_UIPlumbingUtilsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.UIPlumbingUtilsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIPlumbingUtils), proxyType);
	}


  /// <summary>
  /// UISaveAsOptions is built from its proxy.
  /// </summary>
  internal static object UISaveAsOptions_UISaveAsOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.UISaveAsOptions(pProxy);
  }
	internal static void UISaveAsOptions_UISaveAsOptionsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UISaveAsOptions), proxyType);
	}


  /// <summary>
  /// UIView follows the same creator pattern.
  /// </summary>
  internal static object UIView_UIViewProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.UIView(pProxy);
  }
	internal static void UIView_UIViewProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.UIViewProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIView), proxyType);
	}


  internal static object UserInterfaceOptionsChangedEventArgs_UserInterfaceOptionsChangedEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs(pProxy);
  }
	internal static void UserInterfaceOptionsChangedEventArgs_UserInterfaceOptionsChangedEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.UserInterfaceOptionsChangedEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs), proxyType);
	}


  /// <summary>
  /// The activated and activating view event args each get their own creator and registration.
  /// </summary>
  internal static object ViewActivatedEventArgs_ViewActivatedEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.ViewActivatedEventArgs(pProxy);
  }
	internal static void ViewActivatedEventArgs_ViewActivatedEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.ViewActivatedEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ViewActivatedEventArgs), proxyType);
	}


  internal static object ViewActivatingEventArgs_ViewActivatingEventArgsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.Events.ViewActivatingEventArgs(pProxy);
  }
	internal static void ViewActivatingEventArgs_ViewActivatingEventArgsProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.Events.ViewActivatingEventArgsProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ViewActivatingEventArgs), proxyType);
	}


  /// <summary>
  /// ViewSheetSetUI and ViewSheetSetUIData below are separate pairs, each with its own creator.
  /// </summary>
  internal static object ViewSheetSetUI_ViewSheetSetUIProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.ViewSheetSetUI(pProxy);
  }
	internal static void ViewSheetSetUI_ViewSheetSetUIProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ViewSheetSetUIProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ViewSheetSetUI), proxyType);
	}


  internal static object ViewSheetSetUIData_ViewSheetSetUIDataProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.UI.ViewSheetSetUIData(pProxy);
  }
	internal static void ViewSheetSetUIData_ViewSheetSetUIDataProxy_Register()
	{
		Type proxyType = typeof(Autodesk.Revit.Proxy.UI.ViewSheetSetUIDataProxy);
		PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ViewSheetSetUIData), proxyType);
	}


  /// <summary>
  /// WorksharingDialogOptions, the last of the dialog option types here, is built from
  /// DB.DialogOptions around the proxy.
  /// </summary>
  internal static object WorksharingDialogOptions_WorksharingDialogOptionsProxy_Creator(object pProxy)
  {
    return new Autodesk.Revit.DB.DialogOptions.WorksharingDialogOptions(pProxy);
  }
}
