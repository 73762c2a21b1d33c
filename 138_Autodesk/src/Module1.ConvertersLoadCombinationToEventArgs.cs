internal partial class Module1
{
    /// <summary>
    /// Converts a proxy into its public ElectricalAnalyticalLoadCombinationUIData object. The
    /// result comes back through the ref parameter, so the caller's variable is overwritten only in
    /// the null case and the creator-found case.
    /// </summary>
    internal static void ConvertToPublicElectricalAnalyticalLoadCombinationUIData(Autodesk.Revit.Proxy.UI.Electrical.ElectricalAnalyticalLoadCombinationUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Electrical.ElectricalAnalyticalLoadCombinationUIData pPublicObj)
    {
        // A null proxy maps straight to a null public object, and the runtime map is never asked
        // about it.
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            // PublicAPIRuntimeMap returns a creator delegate for this proxy object. Calling that
            // delegate with the proxy builds the public object.
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            // If no creator is returned, nothing is assigned. pPublicObj then keeps whatever value
            // the caller passed in by ref, such as an earlier object or null.
            if (@object is not null)
            {
                // The as cast turns a creator result of any other type into null instead of
                // throwing.
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Electrical.ElectricalAnalyticalLoadCombinationUIData;
            }
        }
    }

    /// <summary>
    /// Turns a public ExtendedPropertiesLinkUIData into the proxy it carries, without using the
    /// runtime map.
    /// </summary>
    internal static void ConvertToProxyExtendedPropertiesLinkUIData(Autodesk.Revit.UI.ExtendedPropertiesLinkUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.ExtendedPropertiesLinkUIDataProxy pProxyObj)
    {
        // Here == is used, and it can call an overloaded equality operator on the public type. The
        // is null checks elsewhere always test the reference directly.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // The public object's getProxy supplies the result, and it is assigned without any
            // type check.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Works like the load combination converter. A null proxy gives null. A missing creator leaves
    /// the caller's ref variable unchanged. A creator result of the wrong type becomes null through
    /// as.
    /// </summary>
    internal static void ConvertToPublicExtendedPropertiesLinkUIData(Autodesk.Revit.Proxy.UI.ExtendedPropertiesLinkUIDataProxy pProxyObj, ref Autodesk.Revit.UI.ExtendedPropertiesLinkUIData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.ExtendedPropertiesLinkUIData;
            }
        }
    }

    /// <summary>
    /// Hands the whole conversion to psz. The caller's ref variable is passed through, so whatever
    /// psz assigns is this method's output. No null check is made here.
    /// </summary>
    internal static void ConvertToPublicExternalDataManagerDataItem(Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerDataItem pPublicObj, _api_publictype_tag_commontype _unnamed)
    {
        psz(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Like the data item converter, this forwards to pta with the ref variable passed through and
    /// makes no check of its own.
    /// </summary>
    internal static void ConvertToPublicExternalDataManagerTool(Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerTool pPublicObj, _api_publictype_tag_commontype _unnamed)
    {
        pta(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Converts a public ExternalResourceLoadData into a proxy. It tests with is null, so only a
    /// null reference becomes a null proxy; any other object gives its own getProxy result.
    /// </summary>
    internal static void ConvertToProxyExternalResourceLoadData(Autodesk.Revit.DB.ExternalResourceLoadData pPublicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy pProxyObj, _api_publictype_tag_commontype _unnamed)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Forwards to ptc. The caller's variable travels by ref, so the assignment made there reaches
    /// the caller directly.
    /// </summary>
    internal static void ConvertToPublicExternalResourceLoadData(Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy pProxyObj, ref Autodesk.Revit.DB.ExternalResourceLoadData pPublicObj, _api_publictype_tag_commontype _unnamed)
    {
        ptc(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// For example, a null SyncWithScenarioDataProxy yields null at once. A non-null one with a
    /// registered creator yields the created object if it is a SyncWithScenarioData, and null
    /// otherwise.
    /// </summary>
    internal static void ConvertToPublicSyncWithScenarioData(Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy pProxyObj, ref Autodesk.Revit.UI.SyncWithScenarioData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.SyncWithScenarioData;
            }
        }
    }

    /// <summary>
    /// Converts IFCExternalServiceUIData to its proxy with an == null guard. A non-null object
    /// yields whatever its getProxy returns.
    /// </summary>
    internal static void ConvertToProxyIFCExternalServiceUIData(Autodesk.Revit.UI.IFCExternalServiceUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.IFCExternalServiceUIDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a proxy back to IFCExternalServiceUIData through the runtime map's creator. When no
    /// creator is found, the ref argument is left as the caller set it.
    /// </summary>
    internal static void ConvertToPublicIFCExternalServiceUIData(Autodesk.Revit.Proxy.UI.IFCExternalServiceUIDataProxy pProxyObj, ref Autodesk.Revit.UI.IFCExternalServiceUIData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.IFCExternalServiceUIData;
            }
        }
    }

    /// <summary>
    /// Converts MacroManagerUIData to its proxy. The null guard uses ==, the same as the other UI
    /// data converters in this direction.
    /// </summary>
    internal static void ConvertToProxyMacroManagerUIData(Autodesk.Revit.UI.MacroManagerUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.MacroManagerUIDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a MacroManagerUIDataProxy to MacroManagerUIData. The creator's output is narrowed
    /// with as, so a mismatched type becomes null rather than an exception.
    /// </summary>
    internal static void ConvertToPublicMacroManagerUIData(Autodesk.Revit.Proxy.UI.MacroManagerUIDataProxy pProxyObj, ref Autodesk.Revit.UI.MacroManagerUIData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.MacroManagerUIData;
            }
        }
    }

    /// <summary>
    /// Converts the public plumbing pressure-drop UI data to its proxy by reading getProxy. The map
    /// is used only in the opposite direction.
    /// </summary>
    internal static void ConvertToProxyPipeFittingAndAccessoryPressureDropUIData(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a plumbing pressure-drop proxy back to its public type. A null input gives null
    /// without a lookup, and a lookup that finds no creator assigns nothing.
    /// </summary>
    internal static void ConvertToPublicPipeFittingAndAccessoryPressureDropUIData(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData;
            }
        }
    }

    /// <summary>
    /// Converts RevisionsOnSheetUIServiceData to its proxy. The conversion is only as current as
    /// the proxy reference the public object holds when getProxy is called.
    /// </summary>
    internal static void ConvertToProxyRevisionsOnSheetUIServiceData(Autodesk.Revit.UI.RevisionsOnSheetUIServiceData pPublicObj, ref Autodesk.Revit.Proxy.UI.RevisionsOnSheetUIServiceDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a RevisionsOnSheetUIServiceDataProxy to its public type through the runtime map.
    /// Each call invokes the creator again, so this method keeps no cache of its own.
    /// </summary>
    internal static void ConvertToPublicRevisionsOnSheetUIServiceData(Autodesk.Revit.Proxy.UI.RevisionsOnSheetUIServiceDataProxy pProxyObj, ref Autodesk.Revit.UI.RevisionsOnSheetUIServiceData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.RevisionsOnSheetUIServiceData;
            }
        }
    }

    /// <summary>
    /// Converts SiteLinkerUIData to its proxy. A null object gives a null proxy, and any other
    /// object gives its getProxy result.
    /// </summary>
    internal static void ConvertToProxySiteLinkerUIData(Autodesk.Revit.UI.SiteLinkerUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.SiteLinkerUIDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a SiteLinkerUIDataProxy to SiteLinkerUIData. It returns null for a null proxy and
    /// for a creator result that is not SiteLinkerUIData. It leaves the caller's value in place
    /// when there is no creator.
    /// </summary>
    internal static void ConvertToPublicSiteLinkerUIData(Autodesk.Revit.Proxy.UI.SiteLinkerUIDataProxy pProxyObj, ref Autodesk.Revit.UI.SiteLinkerUIData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.SiteLinkerUIData;
            }
        }
    }

    /// <summary>
    /// Converts SnappingServiceData to SnappingServiceDataProxy. The == comparison is the only
    /// check before getProxy is called.
    /// </summary>
    internal static void ConvertToProxySnappingServiceData(Autodesk.Revit.UI.SnappingServiceData pPublicObj, ref Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a snapping service proxy to its public object. The ref output is assigned only on
    /// the null path and the creator path.
    /// </summary>
    internal static void ConvertToPublicSnappingServiceData(Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj, ref Autodesk.Revit.UI.SnappingServiceData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.SnappingServiceData;
            }
        }
    }

    /// <summary>
    /// Converts TemporaryGraphicsCommandData to its proxy. The getProxy result is passed back
    /// unchanged.
    /// </summary>
    internal static void ConvertToProxyTemporaryGraphicsCommandData(Autodesk.Revit.UI.TemporaryGraphicsCommandData pPublicObj, ref Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a TemporaryGraphicsCommandDataProxy into TemporaryGraphicsCommandData, using the
    /// creator chosen for that proxy instance.
    /// </summary>
    internal static void ConvertToPublicTemporaryGraphicsCommandData(Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy pProxyObj, ref Autodesk.Revit.UI.TemporaryGraphicsCommandData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.TemporaryGraphicsCommandData;
            }
        }
    }

    /// <summary>
    /// Converts ViewSheetSetUIData to its proxy with an == null guard and no type narrowing.
    /// </summary>
    internal static void ConvertToProxyViewSheetSetUIData(Autodesk.Revit.UI.ViewSheetSetUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.ViewSheetSetUIDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a ViewSheetSetUIDataProxy to its public type. For example, if the creator returns a
    /// different public type, as gives null, and the caller sees null as if the proxy had been
    /// null.
    /// </summary>
    internal static void ConvertToPublicViewSheetSetUIData(Autodesk.Revit.Proxy.UI.ViewSheetSetUIDataProxy pProxyObj, ref Autodesk.Revit.UI.ViewSheetSetUIData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.ViewSheetSetUIData;
            }
        }
    }

    /// <summary>
    /// Converts the public Application to ApplicationProxy. Here the null test is is null, so no
    /// user-defined equality operator takes part.
    /// </summary>
    internal static void ConvertToProxyApplication(Autodesk.Revit.ApplicationServices.Application pPublicObj, ref Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy pProxyObj)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts an ApplicationProxy to Application through the map. Callers that need a fresh
    /// result should clear their variable first, because a missing creator leaves the old value in
    /// place.
    /// </summary>
    internal static void ConvertToPublicApplication(Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy pProxyObj, ref Autodesk.Revit.ApplicationServices.Application pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.ApplicationServices.Application;
            }
        }
    }

    /// <summary>
    /// Converts DialogOptionsBase to its proxy. Public objects of derived option types go through
    /// this same getProxy call.
    /// </summary>
    internal static void ConvertToProxyDialogOptionsBase(Autodesk.Revit.DB.DialogOptions.DialogOptionsBase pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.DialogOptionsBaseProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a DialogOptionsBaseProxy to DialogOptionsBase. The as cast accepts any creator
    /// result whose type derives from DialogOptionsBase.
    /// </summary>
    internal static void ConvertToPublicDialogOptionsBase(Autodesk.Revit.Proxy.DB.DialogOptions.DialogOptionsBaseProxy pProxyObj, ref Autodesk.Revit.DB.DialogOptions.DialogOptionsBase pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.DB.DialogOptions.DialogOptionsBase;
            }
        }
    }

    /// <summary>
    /// Hands the Reference conversion to ptd, which writes into the caller's variable through the
    /// shared ref.
    /// </summary>
    internal static void ConvertToPublicReference(Autodesk.Revit.Proxy.DB.ReferenceProxy pProxyObj, ref Autodesk.Revit.DB.Reference pPublicObj, _api_publictype_tag_commontype _unnamed)
    {
        ptd(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Converts a Reference to a ReferenceProxy by treating it as an APIObject and calling getProxy
    /// there.
    /// </summary>
    internal static void ConvertToProxyReference(Autodesk.Revit.DB.Reference pPublicObj, ref Autodesk.Revit.Proxy.DB.ReferenceProxy pProxyObj, _api_publictype_tag_commontype _unnamed)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            // as narrows the general proxy result. If the proxy is not a ReferenceProxy, the
            // caller receives null rather than an exception.
            pProxyObj = ((Autodesk.Revit.DB.APIObject)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.ReferenceProxy;
        }
    }

    /// <summary>
    /// Converts NameDialogOptions to a proxy. getProxy's result is narrowed with as, so the ref
    /// variable holds either a NameDialogOptionsProxy or null.
    /// </summary>
    internal static void ConvertToProxyNameDialogOptions(Autodesk.Revit.DB.DialogOptions.NameDialogOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.NameDialogOptionsProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.DialogOptions.NameDialogOptionsProxy;
        }
    }

    /// <summary>
    /// Converts a NumberingUIManagerProxy to NumberingUIManager. It takes the usual route of null
    /// check, creator lookup, delegate call and as cast.
    /// </summary>
    internal static void ConvertToPublicNumberingUIManager(Autodesk.Revit.Proxy.UI.NumberingUIManagerProxy pProxyObj, ref Autodesk.Revit.UI.NumberingUIManager pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.NumberingUIManager;
            }
        }
    }

    /// <summary>
    /// Forwards the NumberingFilterInfo conversion to ptf, passing the proxy and the ref output.
    /// </summary>
    internal static void ConvertToPublicNumberingFilterInfo(Autodesk.Revit.Proxy.UI.NumberingFilterInfoProxy pProxyObj, ref Autodesk.Revit.UI.NumberingFilterInfo pPublicObj, _api_publictype_tag_commontype _unnamed)
    {
        ptf(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Converts an UpdaterIdProxy to UpdaterId through the runtime map. This is the partner of the
    /// converter below, which goes the other way.
    /// </summary>
    internal static void ConvertToPublicUpdaterId(Autodesk.Revit.Proxy.DB.UpdaterIdProxy pProxyObj, ref Autodesk.Revit.DB.UpdaterId pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.DB.UpdaterId;
            }
        }
    }

    /// <summary>
    /// Converts an UpdaterId to its proxy with an is null guard and a direct getProxy call, without
    /// narrowing.
    /// </summary>
    internal static void ConvertToProxyUpdaterId(Autodesk.Revit.DB.UpdaterId pPublicObj, ref Autodesk.Revit.Proxy.DB.UpdaterIdProxy pProxyObj)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a plumbing data proxy to PipeFittingAndAccessoryData. A null proxy gives null, and
    /// a creator result of another type also ends up as null.
    /// </summary>
    internal static void ConvertToPublicPipeFittingAndAccessoryData(Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData;
            }
        }
    }

    /// <summary>
    /// Forwards the pressure-drop data item conversion to ptg. The ref parameter carries the result
    /// straight back.
    /// </summary>
    internal static void ConvertToPublicPipeFittingAndAccessoryPressureDropUIDataItem(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy pProxyObj, ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem pPublicObj, _api_publictype_tag_commontype _unnamed)
    {
        ptg(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Converts a PointCloudType to its proxy by calling getProxy through the Element view of the
    /// object, then narrowing the result with as.
    /// </summary>
    internal static void ConvertToProxyPointCloudType(Autodesk.Revit.DB.PointCloudType pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudTypeProxy pProxyObj)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            // If the proxy from Element.getProxy is not a PointCloudTypeProxy, the output is null.
            pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.PointCloudTypeProxy;
        }
    }

    /// <summary>
    /// Converts a PointCloudInstance to its proxy. It uses the same Element-based getProxy call and
    /// as narrowing as the point cloud type converter.
    /// </summary>
    internal static void ConvertToProxyPointCloudInstance(Autodesk.Revit.DB.PointCloudInstance pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy pProxyObj)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy;
        }
    }

    /// <summary>
    /// Forwards the ProjectBrowserItemInfo conversion to pth with the caller's variable passed by
    /// ref.
    /// </summary>
    internal static void ConvertToPublicProjectBrowserItemInfo(Autodesk.Revit.Proxy.UI.ProjectBrowserItemInfoProxy pProxyObj, ref Autodesk.Revit.UI.ProjectBrowserItemInfo pPublicObj, _api_publictype_tag_commontype _unnamed)
    {
        pth(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Converts a ProjectBrowserOptionsProxy to ProjectBrowserOptions with the standard creator
    /// lookup.
    /// </summary>
    internal static void ConvertToPublicProjectBrowserOptions(Autodesk.Revit.Proxy.UI.ProjectBrowserOptionsProxy pProxyObj, ref Autodesk.Revit.UI.ProjectBrowserOptions pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.ProjectBrowserOptions;
            }
        }
    }

    /// <summary>
    /// Converts PromptForFamilyInstancePlacementOptions to its proxy, guarded by ==, using the
    /// object's own getProxy.
    /// </summary>
    internal static void ConvertToProxyPromptForFamilyInstancePlacementOptions(Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Forwards the RevitFileInfo conversion to pti, which assigns the ref output.
    /// </summary>
    internal static void ConvertToPublicRevitFileInfo(Autodesk.Revit.Proxy.UI.RevitFileInfoProxy pProxyObj, ref Autodesk.Revit.UI.RevitFileInfo pPublicObj, _api_publictype_tag_commontype _unnamed)
    {
        pti(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Converts RenameDialogOptions to a proxy, narrowing getProxy's result with as. A proxy of
    /// another type yields null.
    /// </summary>
    internal static void ConvertToProxyRenameDialogOptions(Autodesk.Revit.DB.DialogOptions.RenameDialogOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.RenameDialogOptionsProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.DialogOptions.RenameDialogOptionsProxy;
        }
    }

    /// <summary>
    /// Converts LinkLoadResult to its proxy. Only a null reference short-circuits, and anything
    /// else returns getProxy's result.
    /// </summary>
    internal static void ConvertToProxyLinkLoadResult(Autodesk.Revit.DB.LinkLoadResult pPublicObj, ref Autodesk.Revit.Proxy.DB.LinkLoadResultProxy pProxyObj, _api_publictype_tag_commontype _unnamed)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a SelectionUIOptionsProxy to SelectionUIOptions. The as cast keeps only a matching
    /// created object.
    /// </summary>
    internal static void ConvertToPublicSelectionUIOptions(Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy pProxyObj, ref Autodesk.Revit.UI.SelectionUIOptions pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.SelectionUIOptions;
            }
        }
    }

    /// <summary>
    /// Converts an OutlineProxy to an Outline through the runtime map. The null case skips the
    /// lookup entirely.
    /// </summary>
    internal static void ConvertToPublicOutline(Autodesk.Revit.Proxy.DB.OutlineProxy pProxyObj, ref Autodesk.Revit.DB.Outline pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.DB.Outline;
            }
        }
    }

    /// <summary>
    /// Converts a PlaneProxy to a Plane. When no creator exists for the proxy, the caller's
    /// existing Plane reference is left as it was.
    /// </summary>
    internal static void ConvertToPublicPlane(Autodesk.Revit.Proxy.DB.PlaneProxy pProxyObj, ref Autodesk.Revit.DB.Plane pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.DB.Plane;
            }
        }
    }

    /// <summary>
    /// Converts a SynchronizeWithCentralOptionsProxy to its public options type using the creator
    /// chosen for that proxy.
    /// </summary>
    internal static void ConvertToPublicSynchronizeWithCentralOptions(Autodesk.Revit.Proxy.DB.SynchronizeWithCentralOptionsProxy pProxyObj, ref Autodesk.Revit.DB.SynchronizeWithCentralOptions pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.DB.SynchronizeWithCentralOptions;
            }
        }
    }

    /// <summary>
    /// Converts a TableView to TableViewProxy. The object is viewed as an Element for getProxy, and
    /// the result is narrowed with as, so a non-TableViewProxy becomes null.
    /// </summary>
    internal static void ConvertToProxyTableView(Autodesk.Revit.DB.TableView pPublicObj, ref Autodesk.Revit.Proxy.DB.TableViewProxy pProxyObj)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.TableViewProxy;
        }
    }

    /// <summary>
    /// Converts a TextEditorOptionsProxy to TextEditorOptions with the usual null check and creator
    /// call.
    /// </summary>
    internal static void ConvertToPublicTextEditorOptions(Autodesk.Revit.Proxy.UI.TextEditorOptionsProxy pProxyObj, ref Autodesk.Revit.UI.TextEditorOptions pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.TextEditorOptions;
            }
        }
    }

    /// <summary>
    /// Converts a UIDocumentProxy to UIDocument. The creator returned by the map builds the public
    /// object, and as checks its type.
    /// </summary>
    internal static void ConvertToPublicUIDocument(Autodesk.Revit.Proxy.UI.UIDocumentProxy pProxyObj, ref Autodesk.Revit.UI.UIDocument pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.UIDocument;
            }
        }
    }

    /// <summary>
    /// Converts a ModelPath to ModelPathProxy with an is null guard. A non-null path gives its own
    /// getProxy result.
    /// </summary>
    internal static void ConvertToProxyModelPath(Autodesk.Revit.DB.ModelPath pPublicObj, ref Autodesk.Revit.Proxy.DB.ModelPathProxy pProxyObj)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts OpenOptions to OpenOptionsProxy the same way: null maps to null, and otherwise
    /// getProxy is used.
    /// </summary>
    internal static void ConvertToProxyOpenOptions(Autodesk.Revit.DB.OpenOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.OpenOptionsProxy pProxyObj)
    {
        if (pPublicObj is null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Converts a ViewActivatingEventArgsProxy to its public event arguments through the runtime
    /// map's creator.
    /// </summary>
    internal static void ConvertToPublicViewActivatingEventArgs(Autodesk.Revit.Proxy.UI.Events.ViewActivatingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ViewActivatingEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.ViewActivatingEventArgs;
            }
        }
    }

    /// <summary>
    /// Untyped form of the proxy-to-public conversion. Whatever the creator returns is assigned
    /// with no as filter, so the caller receives any created type.
    /// </summary>
    internal static void ConvertToPublicObject(object pProxyObj, ref object pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                // Unlike the typed converters, a creator result of any type is kept here instead
                // of being turned into null.
                pPublicObj = @object(pProxyObj);
            }
        }
    }

    /// <summary>
    /// Converts a ViewActivatedEventArgsProxy to its public event arguments. A null proxy gives
    /// null.
    /// </summary>
    internal static void ConvertToPublicViewActivatedEventArgs(Autodesk.Revit.Proxy.UI.Events.ViewActivatedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ViewActivatedEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.ViewActivatedEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts a DialogBoxShowingEventArgsProxy to DialogBoxShowingEventArgs. A missing creator
    /// leaves the ref argument unchanged.
    /// </summary>
    internal static void ConvertToPublicDialogBoxShowingEventArgs(Autodesk.Revit.Proxy.UI.Events.DialogBoxShowingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts a FormulaEditingEventArgsProxy to its public type, and the as cast guards the
    /// creator's output.
    /// </summary>
    internal static void ConvertToPublicFormulaEditingEventArgs(Autodesk.Revit.Proxy.UI.Events.FormulaEditingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.FormulaEditingEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.FormulaEditingEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts an IdlingEventArgsProxy to IdlingEventArgs through a fresh lookup and creator call
    /// each time.
    /// </summary>
    internal static void ConvertToPublicIdlingEventArgs(Autodesk.Revit.Proxy.UI.Events.IdlingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.IdlingEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.IdlingEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts an ApplicationClosingEventArgsProxy to its public event arguments with the standard
    /// null, lookup and cast steps.
    /// </summary>
    internal static void ConvertToPublicApplicationClosingEventArgs(Autodesk.Revit.Proxy.UI.Events.ApplicationClosingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ApplicationClosingEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.ApplicationClosingEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts a DisplayingOptionsDialogEventArgsProxy to its public type. A creator result of
    /// another type yields null.
    /// </summary>
    internal static void ConvertToPublicDisplayingOptionsDialogEventArgs(Autodesk.Revit.Proxy.UI.Events.DisplayingOptionsDialogEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts a dockable frame visibility proxy to its public event arguments through the map.
    /// </summary>
    internal static void ConvertToPublicDockableFrameVisibilityChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.DockableFrameVisibilityChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts a dockable frame focus proxy the same way. The ref output is assigned only on the
    /// null path and the creator path.
    /// </summary>
    internal static void ConvertToPublicDockableFrameFocusChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.DockableFrameFocusChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts a FabricationPartBrowserChangedEventArgsProxy to its public event arguments.
    /// </summary>
    internal static void ConvertToPublicFabricationPartBrowserChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.FabricationPartBrowserChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.FabricationPartBrowserChangedEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.FabricationPartBrowserChangedEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts a TransferringProjectStandardsEventArgsProxy to its public type with the usual
    /// guarded creator call.
    /// </summary>
    internal static void ConvertToPublicTransferringProjectStandardsEventArgs(Autodesk.Revit.Proxy.UI.Events.TransferringProjectStandardsEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.TransferringProjectStandardsEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.TransferringProjectStandardsEventArgs;
            }
        }
    }

    /// <summary>
    /// Converts a TransferredProjectStandardsEventArgsProxy to its public type. For example, a null
    /// proxy gives null, and an unmatched creator result gives null through as.
    /// </summary>
    internal static void ConvertToPublicTransferredProjectStandardsEventArgs(Autodesk.Revit.Proxy.UI.Events.TransferredProjectStandardsEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.TransferredProjectStandardsEventArgs pPublicObj)
    {
        if (pProxyObj is null)
        {
            pPublicObj = null;
        }
        else
        {
            var @object = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (@object is not null)
            {
                pPublicObj = @object(pProxyObj) as Autodesk.Revit.UI.Events.TransferredProjectStandardsEventArgs;
            }
        }
    }
}
