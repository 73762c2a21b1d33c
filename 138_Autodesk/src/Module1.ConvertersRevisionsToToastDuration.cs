/*
 * Maps objects of the public Revit API to their proxy counterparts and back, with each static
 * method writing its result into a ref parameter rather than returning it. Reference types going
 * to the proxy side are mostly null-checked and then obtained from the object's own getProxy, cast
 * either directly or with as. Other conversions hand the work to a ConvertToPublic or list, set or
 * dictionary helper, passing a default-valued tag whose type matches the collection kind.
 * Enum-like and primitive values are moved by a single cast or assignment, and
 * ConvertObjectFromProxy looks up a creator at run time. The methods share no state and can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.UI;

internal partial class Module1
{
    /// <summary>
    /// A null public object gives a null proxy and never reaches a member call. Otherwise the proxy
    /// comes from the object's own getProxy. The direct cast throws InvalidCastException if the
    /// returned object is not a RevisionsOnSheetUIServiceDataProxy. In both branches the caller's
    /// variable is overwritten through the ref parameter.
    /// </summary>
    internal static void ConvertRevisionsOnSheetUIDataToProxy(Autodesk.Revit.UI.RevisionsOnSheetUIServiceData pPublicObj, ref Autodesk.Revit.Proxy.UI.RevisionsOnSheetUIServiceDataProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.UI.RevisionsOnSheetUIServiceDataProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// This method makes no null check of its own. What a null proxy produces is decided by
    /// ConvertToPublicRevisionsOnSheetUIServiceData, which gets the caller's variable by ref and
    /// writes into it directly.
    /// </summary>
    internal static void ConvertRevisionsOnSheetUIDataFromProxy(Autodesk.Revit.Proxy.UI.RevisionsOnSheetUIServiceDataProxy pProxyObj, ref Autodesk.Revit.UI.RevisionsOnSheetUIServiceData pPublicObj)
    {
        ConvertToPublicRevisionsOnSheetUIServiceData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Same null-guard and getProxy pattern as the revisions data above. A getProxy result of
    /// another type makes the cast throw, so the caller gets an exception and no value.
    /// </summary>
    internal static void ConvertSiteLinkerUIDataToProxy(Autodesk.Revit.UI.SiteLinkerUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.SiteLinkerUIDataProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.UI.SiteLinkerUIDataProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// Delegates wholesale to ConvertToPublicSiteLinkerUIData, which receives the caller's ref
    /// variable directly.
    /// </summary>
    internal static void ConvertSiteLinkerUIDataFromProxy(Autodesk.Revit.Proxy.UI.SiteLinkerUIDataProxy pProxyObj, ref Autodesk.Revit.UI.SiteLinkerUIData pPublicObj)
    {
        ConvertToPublicSiteLinkerUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Null maps to null. Any other snapping data is turned into its proxy through getProxy and a
    /// direct cast.
    /// </summary>
    internal static void ConvertSnappingServiceDataToProxy(Autodesk.Revit.UI.SnappingServiceData pPublicObj, ref Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy)pPublicObj.getProxy();
		}
	}
    internal static void ConvertSnappingServiceDataFromProxy(Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj, ref Autodesk.Revit.UI.SnappingServiceData pPublicObj)
    {
        ConvertToPublicSnappingServiceData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Converts temporary graphics command data toward the proxy side by the shared null-check,
    /// getProxy and direct-cast steps.
    /// </summary>
    internal static void ConvertTemporaryGraphicsCommandDataToProxy(Autodesk.Revit.UI.TemporaryGraphicsCommandData pPublicObj, ref Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy)pPublicObj.getProxy();
		}
	}
    internal static void ConvertTemporaryGraphicsCommandDataFromProxy(Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy pProxyObj, ref Autodesk.Revit.UI.TemporaryGraphicsCommandData pPublicObj)
    {
        ConvertToPublicTemporaryGraphicsCommandData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Null input gives null output. Otherwise getProxy supplies the proxy, and a type mismatch
    /// ends in InvalidCastException.
    /// </summary>
    internal static void ConvertViewSheetSetUIDataToProxy(Autodesk.Revit.UI.ViewSheetSetUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.ViewSheetSetUIDataProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.UI.ViewSheetSetUIDataProxy)pPublicObj.getProxy();
		}
	}
    internal static void ConvertViewSheetSetUIDataFromProxy(Autodesk.Revit.Proxy.UI.ViewSheetSetUIDataProxy pProxyObj, ref Autodesk.Revit.UI.ViewSheetSetUIData pPublicObj)
    {
        ConvertToPublicViewSheetSetUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The same pattern applied to the application object, whose types sit in the
    /// ApplicationServices namespaces rather than UI.
    /// </summary>
    internal static void ConvertApplicationToProxy(Autodesk.Revit.ApplicationServices.Application pPublicObj, ref Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy)pPublicObj.getProxy();
		}
	}
    internal static void ConvertApplicationFromProxy(Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy pProxyObj, ref Autodesk.Revit.ApplicationServices.Application pPublicObj)
    {
        ConvertToPublicApplication(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The cast targets the base proxy type, so by C# cast rules any proxy object that derives from
    /// DialogOptionsBaseProxy passes. Only an unrelated type throws.
    /// </summary>
    internal static void ConvertDialogOptionsBaseToProxy(Autodesk.Revit.DB.DialogOptions.DialogOptionsBase pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.DialogOptionsBaseProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.DB.DialogOptions.DialogOptionsBaseProxy)pPublicObj.getProxy();
		}
	}
    internal static void ConvertDialogOptionsBaseFromProxy(Autodesk.Revit.Proxy.DB.DialogOptions.DialogOptionsBaseProxy pProxyObj, ref Autodesk.Revit.DB.DialogOptions.DialogOptionsBase pPublicObj)
    {
        ConvertToPublicDialogOptionsBase(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The collection conversion is done by ElementIdCollectionToProxy. This wrapper only supplies
    /// the third argument it needs.
    /// </summary>
    internal static void ConvertElementIdCollectionToProxy(System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> pPublicObj, ref System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj)
    {
        // The tag holds only the default value of its type, so its type alone is the information
        // it carries to the callee. Here it is the ICollection tag, which matches the parameter
        // kind.
        Autodesk.Revit.Proxy._api_publictype_tag_icollection addtlVar_k2n = default;
        ElementIdCollectionToProxy(pPublicObj, ref pProxyObj, addtlVar_k2n);
    }
    /// <summary>
    /// Converts a proxy reference list to public references through ReferenceListFromProxy, passing
    /// the IList tag.
    /// </summary>
    internal static void ConvertReferenceListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ReferenceProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.DB.Reference> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        ReferenceListFromProxy(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// The opposite direction of the method above, using ReferenceListToProxy with the same kind of
    /// IList tag.
    /// </summary>
    internal static void ConvertReferenceListToProxy(System.Collections.Generic.IList<Autodesk.Revit.DB.Reference> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ReferenceProxy> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        ReferenceListToProxy(pPublicObj, ref pProxyObj, addtlVar_l2n);
    }
    /// <summary>
    /// Unlike the direct-cast converters, this uses as. A getProxy result of another type therefore
    /// yields null instead of an exception, and a null output can mean either a null input or a
    /// type mismatch.
    /// </summary>
    internal static void ConvertNameDialogOptionsToProxy(Autodesk.Revit.DB.DialogOptions.NameDialogOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.NameDialogOptionsProxy pProxyObj)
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
    /// A single explicit cast with no null check. The conversion rules are those of C# for the two
    /// types involved. If both are enums, the numeric value carries over unchanged and is not
    /// checked against the defined members.
    /// </summary>
    internal static void ConvertCharFilterToProxy(Autodesk.Revit.DB.StringUtil.CharFilter pPublicObj, ref Autodesk.Revit.Proxy.DB.StringUtil.CharFilterProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.DB.StringUtil.CharFilterProxy)pPublicObj;
    }
    /// <summary>
    /// Inverse of the CharFilter cast above, with the same cast rules in the other direction.
    /// </summary>
    internal static void ConvertCharFilterFromProxy(Autodesk.Revit.Proxy.DB.StringUtil.CharFilterProxy pProxyObj, ref Autodesk.Revit.DB.StringUtil.CharFilter pPublicObj)
    {
        pPublicObj = (Autodesk.Revit.DB.StringUtil.CharFilter)pProxyObj;
    }
    /// <summary>
    /// Both sides use IList&lt;string&gt;, so no element conversion is needed. Whether the output
    /// is a new list or the same one is left to StringListFromProxy.
    /// </summary>
    internal static void CopyStringListFromProxy(System.Collections.Generic.IList<string> pProxyObj, ref System.Collections.Generic.IList<string> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        StringListFromProxy(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// Sends a string list to the proxy side through StringListToProxy, using the IList tag as the
    /// other list wrappers do.
    /// </summary>
    internal static void CopyStringListToProxy(System.Collections.Generic.IList<string> pPublicObj, ref System.Collections.Generic.IList<string> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        StringListToProxy(pPublicObj, ref pProxyObj, addtlVar_l2n);
    }
    /// <summary>
    /// Brings an int list back from the proxy side through IntListFromProxy. The element type is
    /// the same on both sides.
    /// </summary>
    internal static void CopyIntListFromProxy(System.Collections.Generic.IList<int> pProxyObj, ref System.Collections.Generic.IList<int> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        IntListFromProxy(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// Explicit cast between the public and proxy plan view type. If both are enums, a member with
    /// numeric value 2 becomes whichever proxy member has value 2. A number with no defined member
    /// is passed on without a check.
    /// </summary>
    internal static void ConvertPlanViewTypeToProxy(Autodesk.Revit.DB.DialogOptions.NewPlanViewDialog.ePlanViewType pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.NewPlanViewDialog.ePlanViewTypeProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.DB.DialogOptions.NewPlanViewDialog.ePlanViewTypeProxy)pPublicObj;
    }
    /// <summary>
    /// The reverse cast of the plan view type. Any numeric value passes through unchanged, as in
    /// the other direction.
    /// </summary>
    internal static void ConvertPlanViewTypeFromProxy(Autodesk.Revit.Proxy.DB.DialogOptions.NewPlanViewDialog.ePlanViewTypeProxy pProxyObj, ref Autodesk.Revit.DB.DialogOptions.NewPlanViewDialog.ePlanViewType pPublicObj)
    {
        pPublicObj = (Autodesk.Revit.DB.DialogOptions.NewPlanViewDialog.ePlanViewType)pProxyObj;
    }
    /// <summary>
    /// The list counterpart of ConvertElementIdCollectionToProxy. It takes an IList and an IList
    /// tag and calls ElementIdListToProxy instead of the collection helper.
    /// </summary>
    internal static void ConvertElementIdListToProxy(System.Collections.Generic.IList<Autodesk.Revit.DB.ElementId> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_k2n = default;
        ElementIdListToProxy(pPublicObj, ref pProxyObj, addtlVar_k2n);
    }
    /// <summary>
    /// Delegates to ConvertToPublicNumberingUIManager. As with the other FromProxy wrappers, no
    /// null check is made at this level.
    /// </summary>
    internal static void ConvertNumberingUIManagerFromProxy(Autodesk.Revit.Proxy.UI.NumberingUIManagerProxy pProxyObj, ref Autodesk.Revit.UI.NumberingUIManager pPublicObj)
    {
        ConvertToPublicNumberingUIManager(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The proxy side holds a callback base type while the public side holds the
    /// INumberingUICallback interface. NumberingUICallbackBaseToPublic bridges the two and writes
    /// into the caller's variable.
    /// </summary>
    internal static void ConvertNumberingUICallbackFromProxy(Autodesk.Revit.Proxy.UI.INumberingUICallbackBase pProxyObj, ref Autodesk.Revit.UI.INumberingUICallback pPublicObj)
    {
        NumberingUICallbackBaseToPublic(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The opposite bridge to the method above. The public callback interface is handed to
    /// NumberingUICallbackToProxyBase to obtain the proxy base object.
    /// </summary>
    internal static void ConvertNumberingUICallbackToProxy(Autodesk.Revit.UI.INumberingUICallback pPublicObj, ref Autodesk.Revit.Proxy.UI.INumberingUICallbackBase pProxyObj)
    {
        NumberingUICallbackToProxyBase(pPublicObj, ref pProxyObj);
    }
    /// <summary>
    /// Element conversion for the filter info list is done by NumberingFilterInfoListFromProxy.
    /// This wrapper only supplies the IList tag.
    /// </summary>
    internal static void ConvertNumberingFilterInfoListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.NumberingFilterInfoProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.NumberingFilterInfo> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        NumberingFilterInfoListFromProxy(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// Brings an updater id back from the proxy side through ConvertToPublicUpdaterId.
    /// </summary>
    internal static void ConvertUpdaterIdFromProxy(Autodesk.Revit.Proxy.DB.UpdaterIdProxy pProxyObj, ref Autodesk.Revit.DB.UpdaterId pPublicObj)
    {
        ConvertToPublicUpdaterId(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The reverse of the method above. It uses the shared null check, getProxy and direct cast, so
    /// a mismatched proxy type throws.
    /// </summary>
    internal static void ConvertUpdaterIdToProxy(Autodesk.Revit.DB.UpdaterId pPublicObj, ref Autodesk.Revit.Proxy.DB.UpdaterIdProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.DB.UpdaterIdProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// The button UI provider is an interface on the public side and a base type on the proxy side.
    /// ParamDefExternalButtonUIProviderToProxyBase does the mapping.
    /// </summary>
    internal static void ConvertParamDefExternalButtonUIProviderToProxy(Autodesk.Revit.UI.IParamDefExternalButtonUIProvider pPublicObj, ref Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase pProxyObj)
    {
        ParamDefExternalButtonUIProviderToProxyBase(pPublicObj, ref pProxyObj);
    }
    /// <summary>
    /// Maps back from the proxy base to the public provider interface. The helper receives the
    /// caller's ref variable and writes into it.
    /// </summary>
    internal static void ConvertParamDefExternalButtonUIProviderFromProxy(Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase pProxyObj, ref Autodesk.Revit.UI.IParamDefExternalButtonUIProvider pPublicObj)
    {
        ParamDefExternalButtonUIProviderBaseToPublic(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Delegates to ConvertToPublicPipeFittingAndAccessoryData, with no null check at this level.
    /// </summary>
    internal static void ConvertPipeFittingAndAccessoryDataFromProxy(Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData pPublicObj)
    {
        ConvertToPublicPipeFittingAndAccessoryData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The helper name differs from the wrapper name: the list work is done by
    /// PipeFittingPressureDropItemListFromProxy with an IList tag.
    /// </summary>
    internal static void ConvertPressureDropItemListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        PipeFittingPressureDropItemListFromProxy(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// The public object is first cast to Element so that getProxy is called through the Element
    /// type. The as then yields null rather than throwing if the proxy is not a
    /// PointCloudTypeProxy.
    /// </summary>
    internal static void ConvertPointCloudTypeToProxy(Autodesk.Revit.DB.PointCloudType pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudTypeProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.PointCloudTypeProxy;
		}
	}
    /// <summary>
    /// The same Element-based getProxy and as pattern as the point cloud type. A mismatch yields
    /// null, and so does a null input.
    /// </summary>
    internal static void ConvertPointCloudInstanceToProxy(Autodesk.Revit.DB.PointCloudInstance pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy;
		}
	}
    /// <summary>
    /// Converts proxy points back to public XYZ values through XYZListFromProxy, passing the IList
    /// tag.
    /// </summary>
    internal static void ConvertXYZListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.XYZProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.DB.XYZ> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        XYZListFromProxy(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// The list work is delegated to ProjectBrowserItemListFromProxy. Its name leaves out the
    /// "Info" that appears in the wrapper name.
    /// </summary>
    internal static void ConvertProjectBrowserItemInfoListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ProjectBrowserItemInfoProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ProjectBrowserItemInfo> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        ProjectBrowserItemListFromProxy(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// The ToProxy partner of CopyIntListFromProxy. Both wrappers pass the same IList tag type.
    /// </summary>
    internal static void CopyIntListToProxy(System.Collections.Generic.IList<int> pPublicObj, ref System.Collections.Generic.IList<int> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        IntListToProxy(pPublicObj, ref pProxyObj, addtlVar_l2n);
    }
    /// <summary>
    /// Delegates to ConvertToPublicProjectBrowserOptions, which writes straight into the caller's
    /// variable.
    /// </summary>
    internal static void ConvertProjectBrowserOptionsFromProxy(Autodesk.Revit.Proxy.UI.ProjectBrowserOptionsProxy pProxyObj, ref Autodesk.Revit.UI.ProjectBrowserOptions pPublicObj)
    {
        ConvertToPublicProjectBrowserOptions(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Null gives null. Otherwise the placement options' getProxy result is cast directly, and a
    /// mismatch throws InvalidCastException.
    /// </summary>
    internal static void ConvertPromptForFamilyInstancePlacementOptionsToProxy(Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// A plain explicit cast, as with CharFilter. No null check or getProxy call is involved, and
    /// the outcome follows the C# conversion defined between the two types.
    /// </summary>
    internal static void ConvertSketchGalleryOptionsFromProxy(Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy pProxyObj, ref Autodesk.Revit.UI.SketchGalleryOptions pPublicObj)
    {
        pPublicObj = (Autodesk.Revit.UI.SketchGalleryOptions)pProxyObj;
    }
    /// <summary>
    /// The reverse explicit cast of the sketch gallery options above.
    /// </summary>
    internal static void ConvertSketchGalleryOptionsToProxy(Autodesk.Revit.UI.SketchGalleryOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy)pPublicObj;
    }
    /// <summary>
    /// Cast conversion of the face based placement type. If both types are enums, the numeric value
    /// is preserved and not range-checked.
    /// </summary>
    internal static void ConvertFaceBasedPlacementTypeFromProxy(Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy pProxyObj, ref Autodesk.Revit.UI.FaceBasedPlacementType pPublicObj)
    {
        pPublicObj = (Autodesk.Revit.UI.FaceBasedPlacementType)pProxyObj;
    }
    /// <summary>
    /// The opposite direction of the placement type cast, under the same rules.
    /// </summary>
    internal static void ConvertFaceBasedPlacementTypeToProxy(Autodesk.Revit.UI.FaceBasedPlacementType pPublicObj, ref Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy)pPublicObj;
    }
    /// <summary>
    /// Brings Revit file info items back from the proxy side through RevitFileInfoListFromProxy
    /// with an IList tag.
    /// </summary>
    internal static void ConvertRevitFileInfoListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.RevitFileInfoProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.RevitFileInfo> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        RevitFileInfoListFromProxy(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// Uses as, like NameDialogOptions. A null result therefore covers both a null input and a
    /// proxy of another type.
    /// </summary>
    internal static void ConvertRenameDialogOptionsToProxy(Autodesk.Revit.DB.DialogOptions.RenameDialogOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.RenameDialogOptionsProxy pProxyObj)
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
    /// Dictionary conversions pass the IDictionary tag. The string keys and the LinkLoadResult
    /// values are handled by LinkLoadResultDictionaryToProxy.
    /// </summary>
    internal static void ConvertLinkLoadResultDictionaryToProxy(System.Collections.Generic.IDictionary<string, Autodesk.Revit.DB.LinkLoadResult> pPublicObj, ref System.Collections.Generic.IDictionary<string, Autodesk.Revit.Proxy.DB.LinkLoadResultProxy> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_idictionary addtlVar_v2n = default;
        LinkLoadResultDictionaryToProxy(pPublicObj, ref pProxyObj, addtlVar_v2n);
    }
    /// <summary>
    /// Delegates to ConvertToPublicSelectionUIOptions, which writes into the caller's ref variable.
    /// </summary>
    internal static void ConvertSelectionUIOptionsFromProxy(Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy pProxyObj, ref Autodesk.Revit.UI.SelectionUIOptions pPublicObj)
    {
        ConvertToPublicSelectionUIOptions(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Only the FromProxy direction exists here. It is a single explicit cast.
    /// </summary>
    internal static void ConvertSnappingServersFromProxy(Autodesk.Revit.Proxy.UI.SnappingServersProxy pProxyObj, ref Autodesk.Revit.UI.SnappingServers pPublicObj)
    {
        pPublicObj = (Autodesk.Revit.UI.SnappingServers)pProxyObj;
    }
    /// <summary>
    /// A double is a value type, so the assignment copies the number; for example 2.5 arrives as
    /// 2.5 with no unit or scale change.
    /// </summary>
    internal static void CopyDoubleFromProxy(double pProxyObj, ref double pPublicObj)
    {
        pPublicObj = pProxyObj;
    }
    /// <summary>
    /// Delegates to ConvertToPublicOutline, with no null check at this level.
    /// </summary>
    internal static void ConvertOutlineFromProxy(Autodesk.Revit.Proxy.DB.OutlineProxy pProxyObj, ref Autodesk.Revit.DB.Outline pPublicObj)
    {
        ConvertToPublicOutline(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The ToProxy partner of ConvertXYZListFromProxy. The tag variable has a different name, but
    /// its type is the same IList tag.
    /// </summary>
    internal static void ConvertXYZListToProxy(System.Collections.Generic.IList<Autodesk.Revit.DB.XYZ> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.XYZProxy> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_k2n = default;
        XYZListToProxy(pPublicObj, ref pProxyObj, addtlVar_k2n);
    }
    /// <summary>
    /// Delegates plane conversion to ConvertToPublicPlane.
    /// </summary>
    internal static void ConvertPlaneFromProxy(Autodesk.Revit.Proxy.DB.PlaneProxy pProxyObj, ref Autodesk.Revit.DB.Plane pPublicObj)
    {
        ConvertToPublicPlane(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Delegates to ConvertToPublicSynchronizeWithCentralOptions.
    /// </summary>
    internal static void ConvertSynchronizeWithCentralOptionsFromProxy(Autodesk.Revit.Proxy.DB.SynchronizeWithCentralOptionsProxy pProxyObj, ref Autodesk.Revit.DB.SynchronizeWithCentralOptions pPublicObj)
    {
        ConvertToPublicSynchronizeWithCentralOptions(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Uses the Element-based getProxy call with as, so a table view whose proxy has another type
    /// comes out as null.
    /// </summary>
    internal static void ConvertTableViewToProxy(Autodesk.Revit.DB.TableView pPublicObj, ref Autodesk.Revit.Proxy.DB.TableViewProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.TableViewProxy;
		}
	}
    /// <summary>
    /// A one-way explicit cast of the section type. No FromProxy counterpart appears alongside it.
    /// </summary>
    internal static void ConvertSectionTypeToProxy(Autodesk.Revit.DB.SectionType pPublicObj, ref Autodesk.Revit.Proxy.DB.SectionTypeProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.DB.SectionTypeProxy)pPublicObj;
    }
    /// <summary>
    /// Delegates to ConvertToPublicTextEditorOptions.
    /// </summary>
    internal static void ConvertTextEditorOptionsFromProxy(Autodesk.Revit.Proxy.UI.TextEditorOptionsProxy pProxyObj, ref Autodesk.Revit.UI.TextEditorOptions pPublicObj)
    {
        ConvertToPublicTextEditorOptions(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Explicit cast from the proxy theme type. If both are enums, numeric values map one to one.
    /// </summary>
    internal static void ConvertThemeTypeFromProxy(Autodesk.Revit.Proxy.UI.ThemeTypeProxy pProxyObj, ref Autodesk.Revit.UI.ThemeType pPublicObj)
    {
        pPublicObj = (Autodesk.Revit.UI.ThemeType)pProxyObj;
    }
    /// <summary>
    /// Guid keys and string values have the same types on both sides. GuidStringDictionaryFromProxy
    /// decides whether the entries are copied or the dictionary is shared.
    /// </summary>
    internal static void CopyGuidStringDictionaryFromProxy(System.Collections.Generic.IDictionary<System.Guid, string> pProxyObj, ref System.Collections.Generic.IDictionary<System.Guid, string> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_idictionary addtlVar_v2n = default;
        GuidStringDictionaryFromProxy(pProxyObj, ref pPublicObj, addtlVar_v2n);
    }
    /// <summary>
    /// The ToProxy partner of the Guid dictionary copy above, using the same IDictionary tag type.
    /// </summary>
    internal static void CopyGuidStringDictionaryToProxy(System.Collections.Generic.IDictionary<System.Guid, string> pPublicObj, ref System.Collections.Generic.IDictionary<System.Guid, string> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_idictionary addtlVar_v2n = default;
        GuidStringDictionaryToProxy(pPublicObj, ref pProxyObj, addtlVar_v2n);
    }
    /// <summary>
    /// Delegates to ConvertToPublicUIDocument.
    /// </summary>
    internal static void ConvertUIDocumentFromProxy(Autodesk.Revit.Proxy.UI.UIDocumentProxy pProxyObj, ref Autodesk.Revit.UI.UIDocument pPublicObj)
    {
        ConvertToPublicUIDocument(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Null gives null. Otherwise the model path's getProxy result is cast directly.
    /// </summary>
    internal static void ConvertModelPathToProxy(Autodesk.Revit.DB.ModelPath pPublicObj, ref Autodesk.Revit.Proxy.DB.ModelPathProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.DB.ModelPathProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// Open options follow the same null-check, getProxy and direct-cast pattern.
    /// </summary>
    internal static void ConvertOpenOptionsToProxy(Autodesk.Revit.DB.OpenOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.OpenOptionsProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.DB.OpenOptionsProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// Only the public-to-proxy direction of the cloud callback is provided.
    /// OpenFromCloudCallbackToProxyBase produces the proxy base object.
    /// </summary>
    internal static void ConvertOpenFromCloudCallbackToProxy(Autodesk.Revit.DB.IOpenFromCloudCallback pPublicObj, ref Autodesk.Revit.Proxy.DB.IOpenFromCloudCallbackBase pProxyObj)
    {
        OpenFromCloudCallbackToProxyBase(pPublicObj, ref pProxyObj);
    }
    /// <summary>
    /// Each event args converter from here on passes the proxy straight to its own ConvertToPublic
    /// helper and makes no checks of its own.
    /// </summary>
    internal static void ConvertViewActivatingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ViewActivatingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ViewActivatingEventArgs pPublicObj)
    {
        ConvertToPublicViewActivatingEventArgs(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Used when the static type is unknown: the proxy object's runtime type picks a creator from
    /// PublicAPIRuntimeMap, and that creator builds the public object.
    /// </summary>
    internal static void ConvertObjectFromProxy(object pProxyObj, ref object pPublicObj)
    {
		if (pProxyObj == null)
		{
			pPublicObj = null;
		}
		else
		{
			// The lookup is keyed on the proxy object itself, so two proxies of different runtime
			// types can get different creators.
			Autodesk.Revit.Proxy.PublicAPICreator conversionFunc = Autodesk.Revit.Proxy.PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
			// If no creator is registered, neither branch assigns the output, so the caller's ref
			// variable keeps whatever value it held before the call.
			if (conversionFunc != null)
			{
				pPublicObj = conversionFunc(pProxyObj);
			}
		}
	}
    /// <summary>
    /// Delegates to ConvertToPublicViewActivatedEventArgs, like the other event args wrappers.
    /// </summary>
    internal static void ConvertViewActivatedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ViewActivatedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ViewActivatedEventArgs pPublicObj)
    {
        ConvertToPublicViewActivatedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertDialogBoxShowingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.DialogBoxShowingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs pPublicObj)
    {
        ConvertToPublicDialogBoxShowingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertFormulaEditingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.FormulaEditingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.FormulaEditingEventArgs pPublicObj)
    {
        ConvertToPublicFormulaEditingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertIdlingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.IdlingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.IdlingEventArgs pPublicObj)
    {
        ConvertToPublicIdlingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertApplicationClosingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ApplicationClosingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ApplicationClosingEventArgs pPublicObj)
    {
        ConvertToPublicApplicationClosingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertDisplayingOptionsDialogEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.DisplayingOptionsDialogEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs pPublicObj)
    {
        ConvertToPublicDisplayingOptionsDialogEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertDockableFrameVisibilityChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.DockableFrameVisibilityChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs pPublicObj)
    {
        ConvertToPublicDockableFrameVisibilityChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertDockableFrameFocusChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.DockableFrameFocusChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs pPublicObj)
    {
        ConvertToPublicDockableFrameFocusChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertFabricationPartBrowserChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.FabricationPartBrowserChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.FabricationPartBrowserChangedEventArgs pPublicObj)
    {
        ConvertToPublicFabricationPartBrowserChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertTransferringProjectStandardsEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.TransferringProjectStandardsEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.TransferringProjectStandardsEventArgs pPublicObj)
    {
        ConvertToPublicTransferringProjectStandardsEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertTransferredProjectStandardsEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.TransferredProjectStandardsEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.TransferredProjectStandardsEventArgs pPublicObj)
    {
        ConvertToPublicTransferredProjectStandardsEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertSelectionChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.SelectionChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.SelectionChangedEventArgs pPublicObj)
    {
        ConvertToPublicSelectionChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertThemeChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ThemeChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ThemeChangedEventArgs pPublicObj)
    {
        ConvertToPublicThemeChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertUserInterfaceOptionsChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.UserInterfaceOptionsChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs pPublicObj)
    {
        ConvertToPublicUserInterfaceOptionsChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertRecentPinStatusChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.RecentPinStatusChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs pPublicObj)
    {
        ConvertToPublicRecentPinStatusChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertProjectVisibilityOptionsChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ProjectVisibilityOptionsChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs pPublicObj)
    {
        ConvertToPublicProjectVisibilityOptionsChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertMacroUpdatedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.MacroUpdatedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.MacroUpdatedEventArgs pPublicObj)
    {
        ConvertToPublicMacroUpdatedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertOptimizeAnnotationsEditModeEnteredEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs pPublicObj)
    {
        ConvertToPublicOptimizeAnnotationsEditModeEnteredEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ConvertOptimizeAnnotationsEditModeExitedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeExitedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs pPublicObj)
    {
        ConvertToPublicOptimizeAnnotationsEditModeExitedEventArgs(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The last event args wrapper, delegating to ConvertToPublicManagedCallEventArgs in the same
    /// way.
    /// </summary>
    internal static void ConvertManagedCallEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ManagedCallEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ManagedCallEventArgs pPublicObj)
    {
        ConvertToPublicManagedCallEventArgs(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Element-based getProxy with as, so a mismatched proxy yields null rather than an exception.
    /// </summary>
    internal static void ConvertFamilySymbolToProxy(Autodesk.Revit.DB.FamilySymbol pPublicObj, ref Autodesk.Revit.Proxy.DB.FamilySymbolProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.FamilySymbolProxy;
		}
	}
    /// <summary>
    /// The list conversion is delegated to ConvertSketchGalleryOptionsList. That name lacks the
    /// FromProxy suffix used by the other helpers.
    /// </summary>
    internal static void ConvertSketchGalleryOptionsListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.SketchGalleryOptions> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        ConvertSketchGalleryOptionsList(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// Because as accepts subclasses, any proxy derived from ElementTypeProxy is returned. Only an
    /// unrelated proxy type gives null.
    /// </summary>
    internal static void ConvertElementTypeToProxy(Autodesk.Revit.DB.ElementType pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementTypeProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.ElementTypeProxy;
		}
	}
    /// <summary>
    /// Null gives null. Otherwise the save-as options' getProxy result is cast directly and throws
    /// on a mismatch.
    /// </summary>
    internal static void ConvertUISaveAsOptionsToProxy(Autodesk.Revit.UI.UISaveAsOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// Converts the proxy placement type list through ConvertFaceBasedPlacementTypeList with an
    /// IList tag.
    /// </summary>
    internal static void ConvertFaceBasedPlacementTypeListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.FaceBasedPlacementType> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_ilist addtlVar_l2n = default;
        ConvertFaceBasedPlacementTypeList(pProxyObj, ref pPublicObj, addtlVar_l2n);
    }
    /// <summary>
    /// Fabrication service buttons use the direct cast after getProxy, so a mismatch throws.
    /// </summary>
    internal static void ConvertFabricationServiceButtonToProxy(Autodesk.Revit.DB.FabricationServiceButton pPublicObj, ref Autodesk.Revit.Proxy.DB.FabricationServiceButtonProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.DB.FabricationServiceButtonProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// Fabrication item files follow the same pattern as the service buttons.
    /// </summary>
    internal static void ConvertFabricationItemFileToProxy(Autodesk.Revit.DB.FabricationItemFile pPublicObj, ref Autodesk.Revit.Proxy.DB.FabricationItemFileProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.DB.FabricationItemFileProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// A one-way explicit cast of the fabrication report type, with no null check.
    /// </summary>
    internal static void ConvertFabricationReportTypeToProxy(Autodesk.Revit.FabricationReportType pPublicObj, ref Autodesk.Revit.Proxy.FabricationReportTypeProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.FabricationReportTypeProxy)pPublicObj;
    }
    /// <summary>
    /// A one-way explicit cast of the fabrication export type, with the same rules as the report
    /// type above.
    /// </summary>
    internal static void ConvertFabricationExportTypeToProxy(Autodesk.Revit.FabricationExportType pPublicObj, ref Autodesk.Revit.Proxy.FabricationExportTypeProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.FabricationExportTypeProxy)pPublicObj;
    }
    /// <summary>
    /// The helper is ConvertStringDictionary, and the tag variable is named addtlVar_m2n. Its type
    /// is still the IDictionary tag used by the other dictionary wrappers.
    /// </summary>
    internal static void CopyStringDictionaryFromProxy(System.Collections.Generic.IDictionary<string, string> pProxyObj, ref System.Collections.Generic.IDictionary<string, string> pPublicObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_idictionary addtlVar_m2n = default;
        ConvertStringDictionary(pProxyObj, ref pPublicObj, addtlVar_m2n);
    }
    /// <summary>
    /// Format options use the null-check, getProxy and direct-cast pattern.
    /// </summary>
    internal static void ConvertFormatOptionsToProxy(Autodesk.Revit.DB.FormatOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.FormatOptionsProxy pProxyObj)
    {
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = (Autodesk.Revit.Proxy.DB.FormatOptionsProxy)pPublicObj.getProxy();
		}
	}
    /// <summary>
    /// Both keys and values are element ids, so both sides of each entry need conversion.
    /// ToProxyElementIdDictionary receives the IDictionary tag.
    /// </summary>
    internal static void ConvertElementIdMapToProxy(System.Collections.Generic.IDictionary<Autodesk.Revit.DB.ElementId, Autodesk.Revit.DB.ElementId> pPublicObj, ref System.Collections.Generic.IDictionary<Autodesk.Revit.Proxy.DB.ElementIdProxy, Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_idictionary addtlVar_w2n = default;
        ToProxyElementIdDictionary(pPublicObj, ref pProxyObj, addtlVar_w2n);
    }
    /// <summary>
    /// The only set conversion shown. It passes the ISet tag to ToProxyFabricationPartSizeMapSet.
    /// </summary>
    internal static void ConvertFabricationPartSizeMapSetToProxy(System.Collections.Generic.ISet<Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap> pPublicObj, ref System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy> pProxyObj)
    {
        Autodesk.Revit.Proxy._api_publictype_tag_iset addtlVar_n2n = default;
        ToProxyFabricationPartSizeMapSet(pPublicObj, ref pProxyObj, addtlVar_n2n);
    }
    /// <summary>
    /// Explicit cast of the connector profile type, with no check on its value.
    /// </summary>
    internal static void ConvertConnectorProfileTypeToProxy(Autodesk.Revit.DB.ConnectorProfileType pPublicObj, ref Autodesk.Revit.Proxy.DB.ConnectorProfileTypeProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.DB.ConnectorProfileTypeProxy)pPublicObj;
    }
    /// <summary>
    /// The ToProxy partner of CopyDoubleFromProxy. The value is copied unchanged.
    /// </summary>
    internal static void CopyDoubleToProxy(double pPublicObj, ref double pProxyObj)
    {
        pProxyObj = pPublicObj;
    }
	/// <summary>
	/// Unlike the wrappers above, the caller passes the tag in instead of the method creating a
	/// default one. The assignment makes both variables refer to the same string object.
	/// </summary>
	internal static void CopyStringFromProxy(
		string proxyObj,
		ref string publicObj,
		_api_publictype_tag_implicit typeTag)
	{
			publicObj = proxyObj;
	}
	/// <summary>
	/// Same shape as CopyStringFromProxy, but int is a value type, so the number itself is copied;
	/// for example 7 becomes 7.
	/// </summary>
	internal static void CopyIntFromProxy(
		int proxyObj,
		ref int publicObj,
		_api_publictype_tag_implicit typeTag)
	{
			publicObj = proxyObj;
	}
    /// <summary>
    /// The enum tag comes from the caller. The body is a single explicit cast, and if both types
    /// are enums any numeric duration value passes through without a range check.
    /// </summary>
    internal static void ConvertToastNotificationDurationToProxy(
		Autodesk.Revit.UI.AToastNotificationDuration publicObj,
		ref Autodesk.Revit.Proxy.UI.AToastNotificationDurationProxy proxyObj,
		_api_publictype_tag_enum typeTag)
	{
			proxyObj = (Autodesk.Revit.Proxy.UI.AToastNotificationDurationProxy)publicObj;
	}
}
