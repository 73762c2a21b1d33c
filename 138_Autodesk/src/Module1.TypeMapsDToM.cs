/*
 * Connects public Revit UI and DB API types to their proxy counterparts. Creator methods take an
 * untyped proxy object and build the matching public object around it. Register methods record
 * each public type against its proxy type in PublicAPITypeMap. Paired Convert methods move
 * callback and server interfaces across the boundary in both directions: they hand back a managed
 * implementation when the proxy holds one, and otherwise wrap the native side in a UI or DB proxy
 * class. Init methods call create on static interface wrapper creator classes, and their
 * FromPointer forms do the same and return the pointer unchanged.
 */
using UI = Autodesk.Revit.UI;
using Proxy = Autodesk.Revit.Proxy;
using DB = Autodesk.Revit.DB;

internal partial class Module1
{
    /// <summary>
    /// Each Creator method builds one public type from a proxy. The parameter is typed as object,
    /// so it fits a single untyped signature, and this method does no type or null check; whatever
    /// the caller passes goes straight to the public type's constructor.
    /// </summary>
    internal static object DockableFrameVisibilityChangedEventArgs_DockableFrameVisibilityChangedEventArgsProxy_Creator(
        object pProxy)
    {
        // A new public object is built on every call, so two calls with the same proxy give two
        // distinct wrappers.
        return new UI.Events.DockableFrameVisibilityChangedEventArgs(pProxy);
    }

    /// <summary>
    /// Each Register method adds one pairing to PublicAPITypeMap. Only Type objects are passed, so
    /// no instance is created and no proxy is needed at registration time.
    /// </summary>
    internal static void RegisterDockableFrameVisibilityChangedEventArgsMap()
    {
        // local holds the proxy-side Type and is passed as the second argument.
        var local = typeof(Proxy.UI.Events.DockableFrameVisibilityChangedEventArgsProxy);
        // The public type goes first and the proxy type second; every Register method in this file
        // keeps that order.
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.Events.DockableFrameVisibilityChangedEventArgs), local);
    }

    /// <summary>
    /// Follows the same creator pattern as above, this time for the dockable pane state type.
    /// </summary>
    internal static object DockablePaneState_DockablePaneStateProxy_Creator(object pProxy)
    {
        return new UI.DockablePaneState(pProxy);
    }

    /// <summary>
    /// Pairs UI.DockablePaneState with its proxy type so the public-to-proxy mapping can find it.
    /// </summary>
    internal static void RegisterDockablePaneStateMap()
    {
        var local = typeof(Proxy.UI.DockablePaneStateProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.DockablePaneState), local);
    }

    /// <summary>
    /// Same untyped creator pattern; the result is returned as object, so callers must cast it to
    /// UI.DockablePane themselves.
    /// </summary>
    internal static object DockablePane_DockablePaneProxy_Creator(object pProxy)
    {
        return new UI.DockablePane(pProxy);
    }

    internal static void RegisterDockablePaneMap()
    {
        var local = typeof(Proxy.UI.DockablePaneProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.DockablePane), local);
    }

    /// <summary>
    /// Builds the identifier type for dockable panes from its proxy, like the other creators.
    /// </summary>
    internal static object DockablePaneId_DockablePaneIdProxy_Creator(object pProxy)
    {
        return new UI.DockablePaneId(pProxy);
    }

    internal static void RegisterDockablePaneIdMap()
    {
        var local = typeof(Proxy.UI.DockablePaneIdProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.DockablePaneId), local);
    }

    /// <summary>
    /// Creator for the double-click options type; the proxy argument is passed through without
    /// inspection.
    /// </summary>
    internal static object DoubleClickOptions_DoubleClickOptionsProxy_Creator(object pProxy)
    {
        return new UI.DoubleClickOptions(pProxy);
    }

    internal static void RegisterDoubleClickOptionsMap()
    {
        var local = typeof(Proxy.UI.DoubleClickOptionsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.DoubleClickOptions), local);
    }

    /// <summary>
    /// The creator and the matching Register method below use the full
    /// DuctFittingAndAccessoryPressureDropUIDataItem type even though the Register method's name is
    /// shorter.
    /// </summary>
    internal static object DuctFittingAndAccessoryPressureDropUIDataItem_DuctFittingAndAccessoryPressureDropUIDataItemProxy_Creator(
        object pProxy)
    {
        return new UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem(pProxy);
    }

    /// <summary>
    /// The method name is abbreviated, but the code registers
    /// UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem against its proxy type.
    /// </summary>
    internal static void RegisterDuctFittingPressureDropUIDataItemMap()
    {
        var local = typeof(Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem),
            local);
    }

    internal static object DuctFittingAndAccessoryPressureDropUIData_DuctFittingAndAccessoryPressureDropUIDataProxy_Creator(
        object pProxy)
    {
        return new UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData(pProxy);
    }

    /// <summary>
    /// As above, the shorter method name still registers the full
    /// DuctFittingAndAccessoryPressureDropUIData type.
    /// </summary>
    internal static void RegisterDuctFittingPressureDropUIDataMap()
    {
        var local = typeof(Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData), local);
    }

    internal static object ElectricalAnalyticalLoadCombinationUIData_ElectricalAnalyticalLoadCombinationUIDataProxy_Creator(
        object pProxy)
    {
        return new UI.Electrical.ElectricalAnalyticalLoadCombinationUIData(pProxy);
    }

    /// <summary>
    /// The name drops "Analytical", but the type registered is
    /// UI.Electrical.ElectricalAnalyticalLoadCombinationUIData.
    /// </summary>
    internal static void RegisterElectricalLoadCombinationUIDataMap()
    {
        var local = typeof(Proxy.UI.Electrical.ElectricalAnalyticalLoadCombinationUIDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.Electrical.ElectricalAnalyticalLoadCombinationUIData), local);
    }

    /// <summary>
    /// Only the type pairing is recorded for ElemAttribDialogUtil; this file has no creator method
    /// for it.
    /// </summary>
    internal static void RegisterElemAttribDialogUtilMap()
    {
        var local = typeof(Proxy.UI.ElemAttribDialogUtilProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ElemAttribDialogUtil), local);
    }

    /// <summary>
    /// Creator for the extended-properties link UI data; it follows the shared pattern.
    /// </summary>
    internal static object ExtendedPropertiesLinkUIData_ExtendedPropertiesLinkUIDataProxy_Creator(object pProxy)
    {
        return new UI.ExtendedPropertiesLinkUIData(pProxy);
    }

    internal static void RegisterExtendedPropertiesLinkUIDataMap()
    {
        var local = typeof(Proxy.UI.ExtendedPropertiesLinkUIDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ExtendedPropertiesLinkUIData), local);
    }

    /// <summary>
    /// Creator for the external commands data type; the proxy goes straight to the constructor.
    /// </summary>
    internal static object ExternalCommandsData_ExternalCommandsDataProxy_Creator(object pProxy)
    {
        return new UI.ExternalCommandsData(pProxy);
    }

    internal static void RegisterExternalCommandsDataMap()
    {
        var local = typeof(Proxy.UI.ExternalCommandsDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ExternalCommandsData), local);
    }

    /// <summary>
    /// The next several pairs cover the external data manager command, its id, data item, data item
    /// id and tool types, each with one creator and one Register method.
    /// </summary>
    internal static object ExternalDataManagerCommand_ExternalDataManagerCommandProxy_Creator(object pProxy)
    {
        return new UI.ExternalDataManagerCommand(pProxy);
    }

    internal static void RegisterExternalDataManagerCommandMap()
    {
        var local = typeof(Proxy.UI.ExternalDataManagerCommandProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ExternalDataManagerCommand), local);
    }

    internal static object ExternalDataManagerCommandId_ExternalDataManagerCommandIdProxy_Creator(object pProxy)
    {
        return new UI.ExternalDataManagerCommandId(pProxy);
    }

    internal static void RegisterExternalDataManagerCommandIdMap()
    {
        var local = typeof(Proxy.UI.ExternalDataManagerCommandIdProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ExternalDataManagerCommandId), local);
    }

    internal static object ExternalDataManagerDataItem_ExternalDataManagerDataItemProxy_Creator(object pProxy)
    {
        return new UI.ExternalDataManagerDataItem(pProxy);
    }

    internal static void RegisterExternalDataManagerDataItemMap()
    {
        var local = typeof(Proxy.UI.ExternalDataManagerDataItemProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ExternalDataManagerDataItem), local);
    }

    internal static object ExternalDataManagerDataItemId_ExternalDataManagerDataItemIdProxy_Creator(object pProxy)
    {
        return new UI.ExternalDataManagerDataItemId(pProxy);
    }

    internal static void RegisterExternalDataManagerDataItemIdMap()
    {
        var local = typeof(Proxy.UI.ExternalDataManagerDataItemIdProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ExternalDataManagerDataItemId), local);
    }

    /// <summary>
    /// Creator for the external data manager tool type, built like the others.
    /// </summary>
    internal static object ExternalDataManagerTool_ExternalDataManagerToolProxy_Creator(object pProxy)
    {
        return new UI.ExternalDataManagerTool(pProxy);
    }

    internal static void RegisterExternalDataManagerToolMap()
    {
        var local = typeof(Proxy.UI.ExternalDataManagerToolProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ExternalDataManagerTool), local);
    }

    /// <summary>
    /// Turns a proxy-side server into the public interface through pPublic. pPublic is a ref
    /// parameter and is assigned only on some paths, so callers should initialise it and treat its
    /// prior value as the fallback.
    /// </summary>
    internal static void ConvertExternalDataManagerServerToPublic(Proxy.UI.IExternalDataManagerServerBase pProxy, ref UI.IExternalDataManagerServer pPublic)
    {
        // A null pProxy skips everything, so pPublic keeps whatever value the caller passed in
        // rather than being set to null.
        if (pProxy != null)
        {
            // A proxy of the managed-wrapper type already carries a managed-side implementation,
            // so that implementation is handed out directly instead of being wrapped again.
            var obj =
                pProxy as UI.IExternalDataManagerServerManagedWrapper;
            if (null != obj)
            {
                var managedIExternalDataManagerServer = obj.getManagedIExternalDataManagerServer();
                // If the wrapper yields null, pPublic is left as it was, the same outcome as a
                // null pProxy.
                if (null != managedIExternalDataManagerServer)
                    pPublic =
                        managedIExternalDataManagerServer;
            }
            else
            {
                // Any proxy that is not a managed wrapper is wrapped in a new
                // UI.IExternalDataManagerServerProxy. The argument is cast with as to the native
                // wrapper type, so any other proxy type reaches the constructor as null.
                pPublic =
                    new UI.IExternalDataManagerServerProxy(
                        pProxy as Proxy.UI.IExternalDataManagerServerNativeWrapper);
            }
        }
    }

    /// <summary>
    /// Same unwrap-or-wrap conversion as the server version above, applied to the manage-link
    /// server base interface, with the same ref semantics for pPublic.
    /// </summary>
    internal static void ConvertManageLinkServerBaseToPublic(Proxy.UI.IManageLinkServerBaseBase pProxy, ref UI.IManageLinkServerBase pPublic)
    {
        if (pProxy != null)
        {
            var obj = pProxy as UI.IManageLinkServerBaseManagedWrapper;
            if (null != obj)
            {
                // Getting the managed object back means a public caller receives the same kind of
                // object it originally supplied, not a proxy wrapped around its own wrapper.
                var managedIManageLinkServerBase = obj.getManagedIManageLinkServerBase();
                if (null != managedIManageLinkServerBase)
                    pPublic = managedIManageLinkServerBase;
            }
            else
            {
                // A new public proxy is created each time this branch runs, so repeated
                // conversions do not share one instance.
                pPublic =
                    new UI.IManageLinkServerBaseProxy(pProxy as Proxy.UI.IManageLinkServerBaseNativeWrapper);
            }
        }
    }

    /// <summary>
    /// Creator for the external data manager utilities type, returned as object.
    /// </summary>
    internal static object ExternalDataManagerUtils_ExternalDataManagerUtilsProxy_Creator(object pProxy)
    {
        return new UI.ExternalDataManagerUtils(pProxy);
    }

    internal static void RegisterExternalDataManagerUtilsMap()
    {
        var local = typeof(Proxy.UI.ExternalDataManagerUtilsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ExternalDataManagerUtils), local);
    }

    /// <summary>
    /// Creator for the fabrication part browser changed event arguments; the event-args types
    /// follow the same creator and Register pairing as the other types.
    /// </summary>
    internal static object FabricationPartBrowserChangedEventArgs_FabricationPartBrowserChangedEventArgsProxy_Creator(
        object pProxy)
    {
        return new UI.Events.FabricationPartBrowserChangedEventArgs(pProxy);
    }

    internal static void RegisterFabricationPartBrowserChangedEventArgsMap()
    {
        var local = typeof(Proxy.UI.Events.FabricationPartBrowserChangedEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.Events.FabricationPartBrowserChangedEventArgs), local);
    }

    /// <summary>
    /// Creator for the arguments supplied when placing family instances.
    /// </summary>
    internal static object FamilyInstancePlacingArgs_FamilyInstancePlacingArgsProxy_Creator(object pProxy)
    {
        return new UI.FamilyInstancePlacingArgs(pProxy);
    }

    internal static void RegisterFamilyInstancePlacingArgsMap()
    {
        var local = typeof(Proxy.UI.FamilyInstancePlacingArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FamilyInstancePlacingArgs), local);
    }

    /// <summary>
    /// Standard creator: it wraps the given proxy in a new UI.FedRampSupportService.
    /// </summary>
    internal static object FedRampSupportService_FedRampSupportServiceProxy_Creator(object pProxy)
    {
        return new UI.FedRampSupportService(pProxy);
    }

    internal static void RegisterFedRampSupportServiceMap()
    {
        var local = typeof(Proxy.UI.FedRampSupportServiceProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FedRampSupportService), local);
    }

    /// <summary>
    /// FileDialog, FileOpenDialog and FileSaveDialog each get their own creator and map entry, so
    /// each public type resolves to its own proxy type.
    /// </summary>
    internal static object FileDialog_FileDialogProxy_Creator(object pProxy)
    {
        return new UI.FileDialog(pProxy);
    }

    internal static void RegisterFileDialogMap()
    {
        var local = typeof(Proxy.UI.FileDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FileDialog), local);
    }

    internal static object FileOpenDialog_FileOpenDialogProxy_Creator(object pProxy)
    {
        return new UI.FileOpenDialog(pProxy);
    }

    internal static void RegisterFileOpenDialogMap()
    {
        var local = typeof(Proxy.UI.FileOpenDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FileOpenDialog), local);
    }

    internal static object FileSaveDialog_FileSaveDialogProxy_Creator(object pProxy)
    {
        return new UI.FileSaveDialog(pProxy);
    }

    internal static void RegisterFileSaveDialogMap()
    {
        var local = typeof(Proxy.UI.FileSaveDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FileSaveDialog), local);
    }

    /// <summary>
    /// Creator for the filter dialog type; it follows the shared untyped pattern.
    /// </summary>
    internal static object FilterDialog_FilterDialogProxy_Creator(object pProxy)
    {
        return new UI.FilterDialog(pProxy);
    }

    internal static void RegisterFilterDialogMap()
    {
        var local = typeof(Proxy.UI.FilterDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FilterDialog), local);
    }

    /// <summary>
    /// Creator for the analysis ribbon type; its Register method follows.
    /// </summary>
    internal static object FormaAnalysisRibbon_FormaAnalysisRibbonProxy_Creator(object pProxy)
    {
        return new UI.FormaAnalysisRibbon(pProxy);
    }

    internal static void RegisterFormaAnalysisRibbonMap()
    {
        var local = typeof(Proxy.UI.FormaAnalysisRibbonProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FormaAnalysisRibbon), local);
    }

    /// <summary>
    /// Proxy-to-public conversion for the UIML callback. It follows the same three outcomes as the
    /// server conversions: pPublic is left unchanged, replaced by the managed implementation, or
    /// replaced by a new proxy wrapper.
    /// </summary>
    internal static void ConvertFormaUIMLCallbackToPublic(Proxy.UI.IFormaUIMLCallbackBase pProxy, ref UI.IFormaUIMLCallback pPublic)
    {
        if (pProxy != null)
        {
            var obj = pProxy as UI.IFormaUIMLCallbackManagedWrapper;
            if (null != obj)
            {
                // The managed-wrapper check comes first, so a callback first written in managed
                // code and passed across comes back as the caller's own object.
                var managedIFormaUimlCallback = obj.getManagedIFormaUIMLCallback();
                if (null != managedIFormaUimlCallback)
                    pPublic = managedIFormaUimlCallback;
            }
            else
            {
                // Here the proxy is native-backed and is wrapped in a new public proxy; any proxy
                // that is not the native wrapper type reaches the constructor as null because of
                // the as cast.
                pPublic = new UI.IFormaUIMLCallbackProxy(pProxy as Proxy.UI.IFormaUIMLCallbackNativeWrapper);
            }
        }
    }

    /// <summary>
    /// Public-to-proxy direction. Unlike the ToPublic method, this one always assigns pProxy, and a
    /// null pPublic becomes a null pProxy.
    /// </summary>
    internal static void ConvertFormaUIMLCallbackToProxy(UI.IFormaUIMLCallback pPublic, ref Proxy.UI.IFormaUIMLCallbackBase pProxy)
    {
        if (pPublic == null)
        {
            pProxy = null;
        }
        else
        {
            // A public object that is already the proxy class wraps a proxy-side object, so that
            // object is taken back out rather than wrapped a second time, keeping repeated round
            // trips from stacking layers.
            if (pPublic is UI.IFormaUIMLCallbackProxy)
            {
                pProxy = ((UI.IFormaUIMLCallbackProxy)pPublic).getProxyAsIFormaUIMLCallbackBase();
            }
            else
            {
                // Any other implementation, such as a caller's own class, gets a managed wrapper
                // built by MapOfManagedWrapperCreators, chosen by the interface type passed as the
                // second argument.
                object obj = MapOfManagedWrapperCreators.createManagedWrapper(pPublic,
                    typeof(UI.IFormaUIMLCallback));
                // The as cast gives null when the created wrapper is not a
                // Proxy.UI.IFormaUIMLCallbackBase, so pProxy can end up null even for a non-null
                // pPublic.
                pProxy = obj as Proxy.UI.IFormaUIMLCallbackBase;
            }
        }
    }

    /// <summary>
    /// Calls create on the static wrapper creator for the UIML callback interface; nothing is
    /// returned or stored here.
    /// </summary>
    internal static unsafe void InitFormaUIMLCallbackWrapperCreator()
    {
        UI.IFormaUIMLCallbackInterfaceWrapperCreator.create();
    }

    /// <summary>
    /// Performs the same create call and then returns cPtr unchanged. The pointer is neither read
    /// nor dereferenced, so the method only adds the create call to whatever passes the pointer
    /// through.
    /// </summary>
    internal static unsafe j.IFormaUIMLCallbackInterfaceWrapperCreatorConstructor* InitFormaUIMLCallbackWrapperCreatorFromPointer(
        j.IFormaUIMLCallbackInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IFormaUIMLCallbackInterfaceWrapperCreator.create();
        return cPtr;
    }

    internal static object FormaUIMLManager_FormaUIMLManagerProxy_Creator(object pProxy)
    {
        return new UI.FormaUIMLManager(pProxy);
    }

    internal static void RegisterFormaUIMLManagerMap()
    {
        var local = typeof(Proxy.UI.FormaUIMLManagerProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FormaUIMLManager), local);
    }

    /// <summary>
    /// Notification-callback version of the proxy-to-public conversion, with the same rule that a
    /// null or empty result leaves pPublic untouched.
    /// </summary>
    internal static void ConvertFormaNotificationManagerCallbackToPublic(Proxy.UI.IFormaNotificationManagerCallbackBase pProxy,
        ref UI.IFormaNotificationManagerCallback pPublic)
    {
        if (pProxy != null)
        {
            var obj =
                pProxy as UI.IFormaNotificationManagerCallbackManagedWrapper;
            if (null != obj)
            {
                var iformaNotificationManagerCallback = obj.getManagedIFormaNotificationManagerCallback();
                if (null != iformaNotificationManagerCallback)
                    pPublic =
                        iformaNotificationManagerCallback;
            }
            else
            {
                // A non-managed proxy always yields a fresh public proxy object here.
                pPublic =
                    new UI.IFormaNotificationManagerCallbackProxy(
                        pProxy as Proxy.UI.IFormaNotificationManagerCallbackNativeWrapper);
            }
        }
    }

    /// <summary>
    /// Mirror of the UIML callback ToProxy method: null maps to null, an existing public proxy is
    /// unwrapped, and anything else is wrapped through MapOfManagedWrapperCreators.
    /// </summary>
    internal static void ConvertFormaNotificationManagerCallbackToProxy(UI.IFormaNotificationManagerCallback pPublic,
        ref Proxy.UI.IFormaNotificationManagerCallbackBase pProxy)
    {
        if (pPublic == null)
        {
            pProxy = null;
        }
        else
        {
            if (pPublic is UI.IFormaNotificationManagerCallbackProxy)
            {
                pProxy = ((UI.IFormaNotificationManagerCallbackProxy)pPublic)
                    .getProxyAsIFormaNotificationManagerCallbackBase();
            }
            else
            {
                // The interface type passed in selects which managed wrapper creator is used, so
                // it must match the callback interface and not the concrete class.
                object obj = MapOfManagedWrapperCreators.createManagedWrapper(pPublic,
                    typeof(UI.IFormaNotificationManagerCallback));
                pProxy = obj as Proxy.UI.IFormaNotificationManagerCallbackBase;
            }
        }
    }

    /// <summary>
    /// Creates the wrapper creator for the notification manager callback interface.
    /// </summary>
    internal static unsafe void InitFormaNotificationManagerCallbackWrapperCreator()
    {
        UI.IFormaNotificationManagerCallbackInterfaceWrapperCreator
            .create();
    }

    /// <summary>
    /// Pointer form of the init call above; it hands cPtr back untouched after calling create.
    /// </summary>
    internal static unsafe j.IFormaNotificationManagerCallbackInterfaceWrapperCreatorConstructor* InitFormaNotificationManagerCallbackWrapperCreatorFromPointer(
        j.IFormaNotificationManagerCallbackInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IFormaNotificationManagerCallbackInterfaceWrapperCreator
            .create();
        return cPtr;
    }

    internal static object FormaNotificationManager_FormaNotificationManagerProxy_Creator(object pProxy)
    {
        return new UI.FormaNotificationManager(pProxy);
    }

    internal static void RegisterFormaNotificationManagerMap()
    {
        var local = typeof(Proxy.UI.FormaNotificationManagerProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FormaNotificationManager), local);
    }

    /// <summary>
    /// FormaScenarioOperationUtil and FormaStructuralSteelUtil below are registered in the type map
    /// only; this file builds no creator for them.
    /// </summary>
    internal static void RegisterFormaScenarioOperationUtilMap()
    {
        var local = typeof(Proxy.UI.FormaScenarioOperationUtilProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FormaScenarioOperationUtil), local);
    }

    internal static void RegisterFormaStructuralSteelUtilMap()
    {
        var local = typeof(Proxy.UI.FormaStructuralSteelUtilProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.FormaStructuralSteelUtil), local);
    }

    /// <summary>
    /// Creator for the formula editing event arguments.
    /// </summary>
    internal static object FormulaEditingEventArgs_FormulaEditingEventArgsProxy_Creator(object pProxy)
    {
        return new UI.Events.FormulaEditingEventArgs(pProxy);
    }

    internal static void RegisterFormulaEditingEventArgsMap()
    {
        var local = typeof(Proxy.UI.Events.FormulaEditingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.Events.FormulaEditingEventArgs), local);
    }

    /// <summary>
    /// The context menu creator interface has init methods here but no Convert pair in this file.
    /// </summary>
    internal static unsafe void InitContextMenuCreatorWrapperCreator()
    {
        UI.IContextMenuCreatorInterfaceWrapperCreator.create();
    }

    /// <summary>
    /// Calls create, then returns the incoming pointer so the caller can keep using it.
    /// </summary>
    internal static unsafe j.IContextMenuCreatorInterfaceWrapperCreatorConstructor* InitContextMenuCreatorWrapperCreatorFromPointer(
        j.IContextMenuCreatorInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IContextMenuCreatorInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Same conversion pattern, but the interface lives in the DB namespace instead of UI.
    /// </summary>
    internal static void ConvertCustomFieldPropertiesToPublic(Proxy.DB.ICustomFieldPropertiesBase pProxy, ref DB.ICustomFieldProperties pPublic)
    {
        if (pProxy != null)
        {
            var obj = pProxy as DB.ICustomFieldPropertiesManagedWrapper;
            if (null != obj)
            {
                // Unlike the UI conversions, the managed result is cast with as to
                // DB.ICustomFieldProperties. If that object is non-null but of another type,
                // pPublic is set to null instead of being left unchanged.
                var managedIcustomFieldProperties = obj.getManagedICustomFieldProperties();
                if (null != managedIcustomFieldProperties)
                    pPublic = managedIcustomFieldProperties as DB.ICustomFieldProperties;
            }
            else
            {
                // A native-backed proxy is wrapped in a new DB.ICustomFieldPropertiesProxy.
                pPublic = new DB.ICustomFieldPropertiesProxy(
                    pProxy as Proxy.DB.ICustomFieldPropertiesNativeWrapper);
            }
        }
    }

    /// <summary>
    /// DB-side public-to-proxy conversion. It uses the same null, unwrap and wrap-new branches as
    /// the UI callback versions.
    /// </summary>
    internal static void ConvertCustomFieldPropertiesToProxy(DB.ICustomFieldProperties pPublic, ref Proxy.DB.ICustomFieldPropertiesBase pProxy)
    {
        if (pPublic == null)
        {
            pProxy = null;
        }
        else
        {
            if (pPublic is DB.ICustomFieldPropertiesProxy)
            {
                // A public proxy is unwrapped back to its proxy base, so a value converted to
                // public and then back yields the proxy base returned by
                // getProxyAsICustomFieldPropertiesBase instead of a new wrapper.
                pProxy = ((DB.ICustomFieldPropertiesProxy)pPublic).getProxyAsICustomFieldPropertiesBase();
            }
            else
            {
                // The wrapper creator is looked up by the DB interface type.
                object obj = MapOfManagedWrapperCreators.createManagedWrapper(pPublic,
                    typeof(DB.ICustomFieldProperties));
                pProxy = obj as Proxy.DB.ICustomFieldPropertiesBase;
            }
        }
    }

    /// <summary>
    /// Although the custom field properties interface is in DB, its edit-properties server wrapper
    /// creator is in the UI namespace.
    /// </summary>
    internal static unsafe void InitCustomFieldEditPropertiesServerWrapperCreator()
    {
        UI.ICustomFieldEditPropertiesServerInterfaceWrapperCreator
            .create();
    }

    internal static unsafe j.ICustomFieldEditPropertiesServerInterfaceWrapperCreatorConstructor* InitCustomFieldEditPropertiesServerWrapperCreatorFromPointer(
        j.ICustomFieldEditPropertiesServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.ICustomFieldEditPropertiesServerInterfaceWrapperCreator
            .create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the duct fitting pressure drop UI server; the method name is shortened, but
    /// the creator used is
    /// UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator.
    /// </summary>
    internal static unsafe void InitDuctFittingPressureDropUIServerWrapperCreator()
    {
        UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator
            .create();
    }

    internal static unsafe j.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor* InitDuctFittingPressureDropUIServerWrapperCreatorFromPointer(
        j.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator
            .create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the electrical analytical load combination UI server wrapper creator in
    /// UI.Electrical.
    /// </summary>
    internal static unsafe void InitElectricalLoadCombinationUIServerWrapperCreator()
    {
        UI.Electrical.IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreator
            .create();
    }

    internal static unsafe j.IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreatorConstructor* InitElectricalLoadCombinationUIServerWrapperCreatorFromPointer(
        j.IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.Electrical.IElectricalAnalyticalLoadCombinationUIServerInterfaceWrapperCreator
            .create();
        return cPtr;
    }

    /// <summary>
    /// Calls create on the extended properties UI server wrapper creator.
    /// </summary>
    internal static unsafe void InitExtendedPropertiesUIServerWrapperCreator()
    {
        UI.IExtendedPropertiesUIServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IExtendedPropertiesUIServerInterfaceWrapperCreatorConstructor* InitExtendedPropertiesUIServerWrapperCreatorFromPointer(
        j.IExtendedPropertiesUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IExtendedPropertiesUIServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Matches the server interface used by ConvertExternalDataManagerServerToPublic, although this
    /// method only calls create and does not touch the conversion.
    /// </summary>
    internal static unsafe void InitExternalDataManagerServerWrapperCreator()
    {
        UI.IExternalDataManagerServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IExternalDataManagerServerInterfaceWrapperCreatorConstructor* InitExternalDataManagerServerWrapperCreatorFromPointer(
        j.IExternalDataManagerServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IExternalDataManagerServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Init for the external resource UI server wrapper creator; the FromPointer variant follows
    /// the shared pass-through pattern.
    /// </summary>
    internal static unsafe void InitExternalResourceUIServerWrapperCreator()
    {
        UI.IExternalResourceUIServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IExternalResourceUIServerInterfaceWrapperCreatorConstructor* InitExternalResourceUIServerWrapperCreatorFromPointer(
        j.IExternalResourceUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IExternalResourceUIServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Creator and map pair for the IFC external service UI data type.
    /// </summary>
    internal static object IFCExternalServiceUIData_IFCExternalServiceUIDataProxy_Creator(object pProxy)
    {
        return new UI.IFCExternalServiceUIData(pProxy);
    }

    internal static void RegisterIFCExternalServiceUIDataMap()
    {
        var local = typeof(Proxy.UI.IFCExternalServiceUIDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.IFCExternalServiceUIData), local);
    }

    /// <summary>
    /// Calls create on the operation server wrapper creator; its FromPointer form repeats the call
    /// and returns cPtr.
    /// </summary>
    internal static unsafe void InitFormaOperationServerWrapperCreator()
    {
        UI.IFormaOperationServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IFormaOperationServerInterfaceWrapperCreatorConstructor* InitFormaOperationServerWrapperCreatorFromPointer(
        j.IFormaOperationServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IFormaOperationServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the IFC entity tree UI server interface.
    /// </summary>
    internal static unsafe void InitIFCEntityTreeUIServerWrapperCreator()
    {
        UI.IIFCEntityTreeUIServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IIFCEntityTreeUIServerInterfaceWrapperCreatorConstructor* InitIFCEntityTreeUIServerWrapperCreatorFromPointer(
        j.IIFCEntityTreeUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IIFCEntityTreeUIServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the macro manager UI server interface.
    /// </summary>
    internal static unsafe void InitMacroManagerUIServerWrapperCreator()
    {
        UI.IMacroManagerUIServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IMacroManagerUIServerInterfaceWrapperCreatorConstructor* InitMacroManagerUIServerWrapperCreatorFromPointer(
        j.IMacroManagerUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IMacroManagerUIServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Wrapper creator init for the manage-link server base interface converted by
    /// ConvertManageLinkServerBaseToPublic.
    /// </summary>
    internal static unsafe void InitManageLinkServerBaseWrapperCreator()
    {
        UI.IManageLinkServerBaseInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IManageLinkServerBaseInterfaceWrapperCreatorConstructor* InitManageLinkServerBaseWrapperCreatorFromPointer(
        j.IManageLinkServerBaseInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IManageLinkServerBaseInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Plumbing counterpart of the duct fitting init pair: a shortened name, with the creator type
    /// from UI.Plumbing.
    /// </summary>
    internal static unsafe void InitPipeFittingPressureDropUIServerWrapperCreator()
    {
        UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator
            .create();
    }

    internal static unsafe j.IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor* InitPipeFittingPressureDropUIServerWrapperCreatorFromPointer(
        j.IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator
            .create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the revisions-on-sheet UI server interface.
    /// </summary>
    internal static unsafe void InitRevisionsOnSheetUIServerWrapperCreator()
    {
        UI.IRevisionsOnSheetUIServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IRevisionsOnSheetUIServerInterfaceWrapperCreatorConstructor* InitRevisionsOnSheetUIServerWrapperCreatorFromPointer(
        j.IRevisionsOnSheetUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IRevisionsOnSheetUIServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the site linker UI server interface.
    /// </summary>
    internal static unsafe void InitSiteLinkerUIServerWrapperCreator()
    {
        UI.ISiteLinkerUIServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.ISiteLinkerUIServerInterfaceWrapperCreatorConstructor* InitSiteLinkerUIServerWrapperCreatorFromPointer(
        j.ISiteLinkerUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.ISiteLinkerUIServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the snapping server interface.
    /// </summary>
    internal static unsafe void InitSnappingServerWrapperCreator()
    {
        UI.ISnappingServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.ISnappingServerInterfaceWrapperCreatorConstructor* InitSnappingServerWrapperCreatorFromPointer(
        j.ISnappingServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.ISnappingServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the temporary graphics handler interface.
    /// </summary>
    internal static unsafe void InitTemporaryGraphicsHandlerWrapperCreator()
    {
        UI.ITemporaryGraphicsHandlerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.ITemporaryGraphicsHandlerInterfaceWrapperCreatorConstructor* InitTemporaryGraphicsHandlerWrapperCreatorFromPointer(
        j.ITemporaryGraphicsHandlerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.ITemporaryGraphicsHandlerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Init pair for the view sheet set UI server interface; like the others, the FromPointer form
    /// returns cPtr without using it.
    /// </summary>
    internal static unsafe void InitViewSheetSetUIServerWrapperCreator()
    {
        UI.IViewSheetSetUIServerInterfaceWrapperCreator.create();
    }

    internal static unsafe j.IViewSheetSetUIServerInterfaceWrapperCreatorConstructor* InitViewSheetSetUIServerWrapperCreatorFromPointer(
        j.IViewSheetSetUIServerInterfaceWrapperCreatorConstructor* cPtr)
    {
        UI.IViewSheetSetUIServerInterfaceWrapperCreator.create();
        return cPtr;
    }

    /// <summary>
    /// Creator for the idling event arguments, wrapping the proxy it is given.
    /// </summary>
    internal static object IdlingEventArgs_IdlingEventArgsProxy_Creator(object pProxy)
    {
        return new UI.Events.IdlingEventArgs(pProxy);
    }

    internal static void RegisterIdlingEventArgsMap()
    {
        var local = typeof(Proxy.UI.Events.IdlingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.Events.IdlingEventArgs), local);
    }

    /// <summary>
    /// Map-only registration for the isolate annotations edit mode type, with no creator method in
    /// this file.
    /// </summary>
    internal static void RegisterIsolateAnnotationsEditModeMap()
    {
        var local = typeof(Proxy.UI.IsolateAnnotationsEditModeProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.IsolateAnnotationsEditMode), local);
    }

    /// <summary>
    /// Creator for the item data type; the registration follows.
    /// </summary>
    internal static object ItemData_ItemDataProxy_Creator(object pProxy)
    {
        return new UI.ItemData(pProxy);
    }

    internal static void RegisterItemDataMap()
    {
        var local = typeof(Proxy.UI.ItemDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.ItemData), local);
    }

    /// <summary>
    /// Map-only registration for the licensing utilities type.
    /// </summary>
    internal static void RegisterLicensingUtilsMap()
    {
        var local = typeof(Proxy.UI.LicensingUtilsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(UI.LicensingUtils), local);
    }

    /// <summary>
    /// Creator for the macro manager UI type; like every creator here, it returns a new public
    /// object typed as object.
    /// </summary>
    internal static object MacroManagerUI_MacroManagerUIProxy_Creator(object pProxy)
    {
        return new UI.MacroManagerUI(pProxy);
    }
}
