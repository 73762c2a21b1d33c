/*
 * Converts values between the public Revit API types and their proxy counterparts, in both
 * directions, covering enums, single objects, lists and dictionaries. Every converter has the same
 * shape: the input value, a ref output that receives the result, and a trailing tag parameter that
 * no body here reads. Only the tag's type differs, marking the kind of conversion (list, enum,
 * common type, interface, dictionary or implicit). In the to-proxy direction a non-null public
 * object is converted with its own getProxy call. In the from-proxy direction the work is mostly
 * handed to ConvertToPublic… or ToPublic… helpers of Module1, and null input yields null output.
 * Collections are rebuilt element by element, and enums are cast by their underlying number.
 */
using System;
using System.Collections.Generic;

internal partial class Module1
{
    /// <summary>
    /// Builds a new proxy list that runs parallel to the public list. A null list gives a null
    /// result. An empty list gives an empty list, not null.
    /// </summary>
    internal static void ReferenceListToProxy(IList<Autodesk.Revit.DB.Reference> publicList, ref IList<Autodesk.Revit.Proxy.DB.ReferenceProxy> proxyList, _api_publictype_tag_ilist dummyvariable)
    {
        if (publicList == null)
        {
            proxyList = null;
        }
        else
        {
            // Sizing the list from the source count avoids regrowth; the result is always a fresh
            // list, so later edits to the public list do not reach it.
            proxyList = new List<Autodesk.Revit.Proxy.DB.ReferenceProxy>(publicList.Count);
            foreach (Autodesk.Revit.DB.Reference current_local in publicList)
            {
                Autodesk.Revit.Proxy.DB.ReferenceProxy proxy_local;
                Autodesk.Revit.DB.Reference local;
                local = current_local;
                // Casting to object makes this a reference null test, so any == operator that
                // Reference defines is bypassed.
                if ((object)local == null)
                {
                    proxy_local = null;
                }
                else
                {
                    // The call goes through APIObject's getProxy. The as cast yields null instead
                    // of throwing if the returned proxy is not a ReferenceProxy.
                    proxy_local = ((Autodesk.Revit.DB.APIObject)local).getProxy() as Autodesk.Revit.Proxy.DB.ReferenceProxy;
                }
                // A null entry is added too, so positions line up with the source. For example,
                // [r1, null, r3] becomes [p1, null, p3].
                proxyList.Add(proxy_local);
            }
        }
    }
    /// <summary>
    /// Unlike most single-object converters here, the null test has no object cast, so any ==
    /// operator that NameDialogOptions defines decides it. A returned proxy of another type becomes
    /// null through the as cast.
    /// </summary>
    internal static void NameDialogOptionsToProxy(Autodesk.Revit.DB.DialogOptions.NameDialogOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.NameDialogOptionsProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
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
    /// The value is cast across to the proxy enum as its number. No value mapping happens here.
    /// </summary>
    internal static void CharFilterToProxy(Autodesk.Revit.DB.StringUtil.CharFilter publicObj, ref Autodesk.Revit.Proxy.DB.StringUtil.CharFilterProxy proxyObj, _api_publictype_tag_enum dummyvariable)
    {
        // No range check is made, so a number with no named member in the proxy enum still passes
        // through unchanged and raises no error.
        proxyObj = (Autodesk.Revit.Proxy.DB.StringUtil.CharFilterProxy)publicObj;
    }
    /// <summary>
    /// This is the reverse of the cast above. The two calls round-trip any value exactly, because
    /// only the number moves.
    /// </summary>
    internal static void CharFilterFromProxy(Autodesk.Revit.Proxy.DB.StringUtil.CharFilterProxy proxyObj, ref Autodesk.Revit.DB.StringUtil.CharFilter publicObj, _api_publictype_tag_enum dummyvariable)
    {
        publicObj = (Autodesk.Revit.DB.StringUtil.CharFilter)proxyObj;
    }
    /// <summary>
    /// Copies the strings into a new list in the same order. Null entries stay in place, and an
    /// empty list stays empty. The strings themselves are shared, which is harmless since strings
    /// are immutable.
    /// </summary>
    internal static void StringListFromProxy(IList<string> proxyList, ref IList<string> publicList, _api_publictype_tag_ilist dummyvariable)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new List<string>(proxyList.Count);
            foreach (string current_local in proxyList)
            {
                publicList.Add(current_local);
            }
        }
    }
    /// <summary>
    /// This mirrors the from-proxy string copy: null in gives null out, otherwise a new list with
    /// the same entries in the same order.
    /// </summary>
    internal static void StringListToProxy(IList<string> publicList, ref IList<string> proxyList, _api_publictype_tag_ilist dummyvariable)
    {
        if (publicList == null)
        {
            proxyList = null;
        }
        else
        {
            proxyList = new List<string>(publicList.Count);
            foreach (string current_local in publicList)
            {
                proxyList.Add(current_local);
            }
        }
    }
    /// <summary>
    /// Copies the ints into a new list of the same length. Because int is a value type, the two
    /// lists share nothing afterwards.
    /// </summary>
    internal static void IntListFromProxy(IList<int> proxyList, ref IList<int> publicList, _api_publictype_tag_ilist dummyvariable)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new List<int>(proxyList.Count);
            foreach (int current_local in proxyList)
            {
                publicList.Add(current_local);
            }
        }
    }
    /// <summary>
    /// The value is cast across between the enum and the proxy enum as its number.
    /// </summary>
    internal static void PlanViewTypeToProxy(Autodesk.Revit.DB.DialogOptions.NewPlanViewDialog.ePlanViewType publicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.NewPlanViewDialog.ePlanViewTypeProxy proxyObj, _api_publictype_tag_enum dummyvariable)
    {
        proxyObj = (Autodesk.Revit.Proxy.DB.DialogOptions.NewPlanViewDialog.ePlanViewTypeProxy)publicObj;
    }
    /// <summary>
    /// This is the inverse of the cast above and needs no mapping table. Values outside the named
    /// members survive the round trip.
    /// </summary>
    internal static void PlanViewTypeFromProxy(Autodesk.Revit.Proxy.DB.DialogOptions.NewPlanViewDialog.ePlanViewTypeProxy proxyObj, ref Autodesk.Revit.DB.DialogOptions.NewPlanViewDialog.ePlanViewType publicObj, _api_publictype_tag_enum dummyvariable)
    {
        publicObj = (Autodesk.Revit.DB.DialogOptions.NewPlanViewDialog.ePlanViewType)proxyObj;
    }
    /// <summary>
    /// Each ElementId becomes its proxy by position, and null entries stay null, so the output
    /// count always equals the input count.
    /// </summary>
    internal static void ElementIdListToProxy(IList<Autodesk.Revit.DB.ElementId> publicList, ref IList<Autodesk.Revit.Proxy.DB.ElementIdProxy> proxyList, _api_publictype_tag_ilist dummyvariable)
    {
        if (publicList == null)
        {
            proxyList = null;
        }
        else
        {
            proxyList = new List<Autodesk.Revit.Proxy.DB.ElementIdProxy>(publicList.Count);
            foreach (Autodesk.Revit.DB.ElementId current_local in publicList)
            {
                Autodesk.Revit.Proxy.DB.ElementIdProxy proxy_local;
                Autodesk.Revit.DB.ElementId local;
                local = current_local;
                // This test has no object cast, unlike the Reference and XYZ loops, so any ==
                // operator that ElementId defines decides whether the entry counts as null.
                if (local == null)
                {
                    proxy_local = null;
                }
                else
                {
                    // No cast or as is needed, because getProxy's result is assigned directly as
                    // an ElementIdProxy.
                    proxy_local = local.getProxy();
                }
                proxyList.Add(proxy_local);
            }
        }
    }
    /// <summary>
    /// All the work, including any null handling, happens in ConvertToPublicNumberingUIManager.
    /// This method only fits that helper to the tagged signature.
    /// </summary>
    internal static void NumberingUIManagerFromProxy(Autodesk.Revit.Proxy.UI.NumberingUIManagerProxy pProxyObj, ref Autodesk.Revit.UI.NumberingUIManager pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicNumberingUIManager(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Converts the proxy callback interface back to the public interface through
    /// ToPublicNumberingUICallback. The to-proxy converter just below is its counterpart.
    /// </summary>
    internal static void NumberingUICallbackFromProxy(Autodesk.Revit.Proxy.UI.INumberingUICallbackBase pProxyObj, ref Autodesk.Revit.UI.INumberingUICallback pPublicObj, _api_publictype_tag_interface dummyvariable)
    {
        ToPublicNumberingUICallback(pProxyObj, ref pPublicObj);
    }
    internal static void NumberingUICallbackToProxy(Autodesk.Revit.UI.INumberingUICallback pPublicObj, ref Autodesk.Revit.Proxy.UI.INumberingUICallbackBase pProxyObj, _api_publictype_tag_interface dummyvariable)
    {
        ToProxyNumberingUICallback(pPublicObj, ref pProxyObj);
    }
    /// <summary>
    /// Rebuilds the list with each element converted by ToPublicNumberingFilterInfo. A null list
    /// gives null, and the output keeps the input order and count.
    /// </summary>
    internal static void NumberingFilterInfoListFromProxy(IList<Autodesk.Revit.Proxy.UI.NumberingFilterInfoProxy> proxyList, ref IList<Autodesk.Revit.UI.NumberingFilterInfo> publicList, _api_publictype_tag_ilist dummyvariable)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new List<Autodesk.Revit.UI.NumberingFilterInfo>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.UI.NumberingFilterInfoProxy current_local in proxyList)
            {
                // Initialising to null is required because C# needs a ref argument to be
                // definitely assigned. It also means the helper starts from null for every
                // element.
                Autodesk.Revit.UI.NumberingFilterInfo local = null;
                ToPublicNumberingFilterInfo(current_local, ref local);
                publicList.Add(local);
            }
        }
    }
    /// <summary>
    /// Delegates to ConvertToPublicUpdaterId. The reverse direction below calls getProxy directly
    /// instead.
    /// </summary>
    internal static void UpdaterIdFromProxy(Autodesk.Revit.Proxy.DB.UpdaterIdProxy pProxyObj, ref Autodesk.Revit.DB.UpdaterId pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicUpdaterId(pProxyObj, ref pPublicObj);
    }
    internal static void UpdaterIdToProxy(Autodesk.Revit.DB.UpdaterId pPublicObj, ref Autodesk.Revit.Proxy.DB.UpdaterIdProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
    {
        // A reference null test through object, so an overloaded == on UpdaterId cannot change the
        // outcome.
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Both directions for the parameter-definition button provider delegate to the ToProxy and
    /// ToPublic helpers. This one goes from public to proxy.
    /// </summary>
    internal static void ParamDefButtonUIProviderToProxy(Autodesk.Revit.UI.IParamDefExternalButtonUIProvider pPublicObj, ref Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase pProxyObj, _api_publictype_tag_interface dummyvariable)
    {
        ToProxyParamDefExternalButtonUIProvider(pPublicObj, ref pProxyObj);
    }
    internal static void ParamDefButtonUIProviderFromProxy(Autodesk.Revit.Proxy.UI.IParamDefExternalButtonUIProviderBase pProxyObj, ref Autodesk.Revit.UI.IParamDefExternalButtonUIProvider pPublicObj, _api_publictype_tag_interface dummyvariable)
    {
        ToPublicParamDefExternalButtonUIProvider(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// This is one-way, proxy to public, and done entirely by
    /// ConvertToPublicPipeFittingAndAccessoryData.
    /// </summary>
    internal static void PipeFittingDataFromProxy(Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicPipeFittingAndAccessoryData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Same per-element pattern as the other from-proxy lists, with
    /// ToPublicPipeFittingPressureDropItem converting each item into a slot that starts as null.
    /// </summary>
    internal static void PipeFittingPressureDropItemListFromProxy(IList<Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy> proxyList, ref IList<Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem> publicList, _api_publictype_tag_ilist dummyvariable)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new List<Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy current_local in proxyList)
            {
                Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem local = null;
                ToPublicPipeFittingPressureDropItem(current_local, ref local);
                publicList.Add(local);
            }
        }
    }
    internal static void PointCloudTypeToProxy(Autodesk.Revit.DB.PointCloudType pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudTypeProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // The object is viewed as an Element so that Element's getProxy is called. The as cast
            // then narrows the result to PointCloudTypeProxy, giving null if the proxy is of
            // another type.
            pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.PointCloudTypeProxy;
        }
    }
    internal static void PointCloudInstanceToProxy(Autodesk.Revit.DB.PointCloudInstance pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // This works like the point cloud type converter, but narrows the Element proxy to
            // PointCloudInstanceProxy.
            pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy;
        }
    }
    /// <summary>
    /// Each XYZProxy is turned into a public XYZ through ToPublicXYZ, position for position. A null
    /// list maps to a null list.
    /// </summary>
    internal static void XYZListFromProxy(IList<Autodesk.Revit.Proxy.DB.XYZProxy> proxyList, ref IList<Autodesk.Revit.DB.XYZ> publicList, _api_publictype_tag_ilist dummyvariable)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new List<Autodesk.Revit.DB.XYZ>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.DB.XYZProxy current_local in proxyList)
            {
                Autodesk.Revit.DB.XYZ local = null;
                ToPublicXYZ(current_local, ref local);
                publicList.Add(local);
            }
        }
    }
    /// <summary>
    /// Converts the project browser item list per element through ToPublicProjectBrowserItemInfo,
    /// keeping order and count.
    /// </summary>
    internal static void ProjectBrowserItemListFromProxy(IList<Autodesk.Revit.Proxy.UI.ProjectBrowserItemInfoProxy> proxyList, ref IList<Autodesk.Revit.UI.ProjectBrowserItemInfo> publicList, _api_publictype_tag_ilist dummyvariable)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new List<Autodesk.Revit.UI.ProjectBrowserItemInfo>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.UI.ProjectBrowserItemInfoProxy current_local in proxyList)
            {
                Autodesk.Revit.UI.ProjectBrowserItemInfo local = null;
                ToPublicProjectBrowserItemInfo(current_local, ref local);
                publicList.Add(local);
            }
        }
    }
    /// <summary>
    /// This is the to-proxy mirror of IntListFromProxy: a new list with the same ints, or null for
    /// a null input.
    /// </summary>
    internal static void IntListToProxy(IList<int> publicList, ref IList<int> proxyList, _api_publictype_tag_ilist dummyvariable)
    {
        if (publicList == null)
        {
            proxyList = null;
        }
        else
        {
            proxyList = new List<int>(publicList.Count);
            foreach (int current_local in publicList)
            {
                proxyList.Add(current_local);
            }
        }
    }
    /// <summary>
    /// Conversion is fully delegated to ConvertToPublicProjectBrowserOptions.
    /// </summary>
    internal static void ProjectBrowserOptionsFromProxy(Autodesk.Revit.Proxy.UI.ProjectBrowserOptionsProxy pProxyObj, ref Autodesk.Revit.UI.ProjectBrowserOptions pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicProjectBrowserOptions(pProxyObj, ref pPublicObj);
    }
    internal static void PromptForFamilyPlacementOptionsToProxy(Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
    {
        // This test has no object cast, so any == operator on
        // PromptForFamilyInstancePlacementOptions applies. getProxy's result is assigned without a
        // cast.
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
    /// The enum is cast across between the public and proxy types as its number.
    /// </summary>
    internal static void SketchGalleryOptionsFromProxy(Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy proxyObj, ref Autodesk.Revit.UI.SketchGalleryOptions publicObj, _api_publictype_tag_enum dummyvariable)
    {
        publicObj = (Autodesk.Revit.UI.SketchGalleryOptions)proxyObj;
    }
    /// <summary>
    /// Counterpart of the cast above. Combined or unnamed values keep their number in both
    /// directions.
    /// </summary>
    internal static void SketchGalleryOptionsToProxy(Autodesk.Revit.UI.SketchGalleryOptions publicObj, ref Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy proxyObj, _api_publictype_tag_enum dummyvariable)
    {
        proxyObj = (Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy)publicObj;
    }
    /// <summary>
    /// FaceBasedPlacementType is converted by number in each direction, as with the other enum
    /// pairs here.
    /// </summary>
    internal static void FaceBasedPlacementTypeFromProxy(Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy proxyObj, ref Autodesk.Revit.UI.FaceBasedPlacementType publicObj, _api_publictype_tag_enum dummyvariable)
    {
        publicObj = (Autodesk.Revit.UI.FaceBasedPlacementType)proxyObj;
    }
    internal static void FaceBasedPlacementTypeToProxy(Autodesk.Revit.UI.FaceBasedPlacementType publicObj, ref Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy proxyObj, _api_publictype_tag_enum dummyvariable)
    {
        proxyObj = (Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy)publicObj;
    }
    /// <summary>
    /// Each RevitFileInfoProxy goes through ToPublicRevitFileInfo into a new list of the same
    /// length.
    /// </summary>
    internal static void RevitFileInfoListFromProxy(IList<Autodesk.Revit.Proxy.UI.RevitFileInfoProxy> proxyList, ref IList<Autodesk.Revit.UI.RevitFileInfo> publicList, _api_publictype_tag_ilist dummyvariable)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new List<Autodesk.Revit.UI.RevitFileInfo>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.UI.RevitFileInfoProxy current_local in proxyList)
            {
                Autodesk.Revit.UI.RevitFileInfo local = null;
                ToPublicRevitFileInfo(current_local, ref local);
                publicList.Add(local);
            }
        }
    }
    /// <summary>
    /// Same pattern as the name-dialog converter: a plain == null test, then getProxy narrowed with
    /// as.
    /// </summary>
    internal static void RenameDialogOptionsToProxy(Autodesk.Revit.DB.DialogOptions.RenameDialogOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.RenameDialogOptionsProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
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
    /// Rebuilds the dictionary key by key. Keys are copied as-is, and each LinkLoadResult value is
    /// replaced by its proxy. A null dictionary gives null.
    /// </summary>
    internal static void LinkLoadResultDictionaryToProxy(IDictionary<string, Autodesk.Revit.DB.LinkLoadResult> publicDictionary, ref IDictionary<string, Autodesk.Revit.Proxy.DB.LinkLoadResultProxy> proxyDictionary, _api_publictype_tag_idictionary dummyvariable)
    {
        if (publicDictionary == null)
        {
            proxyDictionary = null;
        }
        else
        {
            // The new Dictionary uses the default string comparer, so a source dictionary built
            // with, for example, a case-insensitive comparer yields a case-sensitive copy.
            proxyDictionary = new Dictionary<string, Autodesk.Revit.Proxy.DB.LinkLoadResultProxy>(publicDictionary.Count);
            foreach (KeyValuePair<string, Autodesk.Revit.DB.LinkLoadResult> current_local in publicDictionary)
            {
                Autodesk.Revit.Proxy.DB.LinkLoadResultProxy proxy_local;
                Autodesk.Revit.DB.LinkLoadResult local;
                string local_1;
                local_1 = current_local.Key;
                local = current_local.Value;
                // A null value is kept under its key rather than dropped, so the output has the
                // same key count as the input.
                if ((object)local == null)
                {
                    proxy_local = null;
                }
                else
                {
                    proxy_local = local.getProxy();
                }
                // Add throws on a key that is already present. Keys come from one dictionary, so
                // they clash only if the default comparer treats two source keys as equal.
                proxyDictionary.Add(local_1, proxy_local);
            }
        }
    }
    /// <summary>
    /// Conversion is fully delegated to ConvertToPublicSelectionUIOptions.
    /// </summary>
    internal static void SelectionUIOptionsFromProxy(Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy pProxyObj, ref Autodesk.Revit.UI.SelectionUIOptions pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicSelectionUIOptions(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Only the from-proxy direction for SnappingServers is converted here, by number.
    /// </summary>
    internal static void SnappingServersFromProxy(Autodesk.Revit.Proxy.UI.SnappingServersProxy proxyObj, ref Autodesk.Revit.UI.SnappingServers publicObj, _api_publictype_tag_enum dummyvariable)
    {
        publicObj = (Autodesk.Revit.UI.SnappingServers)proxyObj;
    }
    /// <summary>
    /// This is a plain value copy. The implicit tag marks types that need no conversion.
    /// </summary>
    internal static void DoubleFromProxy(double proxyObj, ref double publicObj, _api_publictype_tag_implicit dummyvariable)
    {
        publicObj = proxyObj;
    }
    /// <summary>
    /// Delegates to ConvertToPublicOutline. Planes, synchronize options and text editor options
    /// below follow the same forwarding shape.
    /// </summary>
    internal static void OutlineFromProxy(Autodesk.Revit.Proxy.DB.OutlineProxy pProxyObj, ref Autodesk.Revit.DB.Outline pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicOutline(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Each non-null XYZ gets its own proxy through getProxy, and null entries stay null in place.
    /// For example, [a, null] becomes [pa, null].
    /// </summary>
    internal static void XYZListToProxy(IList<Autodesk.Revit.DB.XYZ> publicList, ref IList<Autodesk.Revit.Proxy.DB.XYZProxy> proxyList, _api_publictype_tag_ilist dummyvariable)
    {
        if (publicList == null)
        {
            proxyList = null;
        }
        else
        {
            proxyList = new List<Autodesk.Revit.Proxy.DB.XYZProxy>(publicList.Count);
            foreach (Autodesk.Revit.DB.XYZ current_local in publicList)
            {
                Autodesk.Revit.Proxy.DB.XYZProxy proxy_local;
                Autodesk.Revit.DB.XYZ local;
                local = current_local;
                // A reference null test via object, so an overloaded == on XYZ is not used here.
                if ((object)local == null)
                {
                    proxy_local = null;
                }
                else
                {
                    proxy_local = local.getProxy();
                }
                proxyList.Add(proxy_local);
            }
        }
    }
    internal static void PlaneFromProxy(Autodesk.Revit.Proxy.DB.PlaneProxy pProxyObj, ref Autodesk.Revit.DB.Plane pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicPlane(pProxyObj, ref pPublicObj);
    }
    internal static void SynchronizeWithCentralOptionsFromProxy(Autodesk.Revit.Proxy.DB.SynchronizeWithCentralOptionsProxy pProxyObj, ref Autodesk.Revit.DB.SynchronizeWithCentralOptions pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicSynchronizeWithCentralOptions(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Casts to Element so the Element getProxy is used, then narrows to TableViewProxy with as,
    /// which gives null on a type mismatch.
    /// </summary>
    internal static void TableViewToProxy(Autodesk.Revit.DB.TableView pPublicObj, ref Autodesk.Revit.Proxy.DB.TableViewProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = ((Autodesk.Revit.DB.Element)pPublicObj).getProxy() as Autodesk.Revit.Proxy.DB.TableViewProxy;
        }
    }
    /// <summary>
    /// SectionType is cast one way only, from public to proxy, by its number.
    /// </summary>
    internal static void SectionTypeToProxy(Autodesk.Revit.DB.SectionType publicObj, ref Autodesk.Revit.Proxy.DB.SectionTypeProxy proxyObj, _api_publictype_tag_enum dummyvariable)
    {
        proxyObj = (Autodesk.Revit.Proxy.DB.SectionTypeProxy)publicObj;
    }
    internal static void TextEditorOptionsFromProxy(Autodesk.Revit.Proxy.UI.TextEditorOptionsProxy pProxyObj, ref Autodesk.Revit.UI.TextEditorOptions pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicTextEditorOptions(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// ThemeType is converted one way only, from proxy to public.
    /// </summary>
    internal static void ThemeTypeFromProxy(Autodesk.Revit.Proxy.UI.ThemeTypeProxy proxyObj, ref Autodesk.Revit.UI.ThemeType publicObj, _api_publictype_tag_enum dummyvariable)
    {
        publicObj = (Autodesk.Revit.UI.ThemeType)proxyObj;
    }
    /// <summary>
    /// Copies each Guid key and string value into a new dictionary. Guid is a value type, and the
    /// strings are shared but immutable, so the copy is independent of the source.
    /// </summary>
    internal static void GuidStringDictionaryFromProxy(IDictionary<Guid, string> proxyDictionary, ref IDictionary<Guid, string> publicDictionary, _api_publictype_tag_idictionary dummyvariable)
    {
        if (proxyDictionary == null)
        {
            publicDictionary = null;
        }
        else
        {
            publicDictionary = new Dictionary<Guid, string>(proxyDictionary.Count);
            foreach (KeyValuePair<Guid, string> current_local in proxyDictionary)
            {
                Guid proxy_local;
                string local;
                proxy_local = current_local.Key;
                local = current_local.Value;
                // Null string values are allowed and copied as they are. Add throws only on a
                // repeated key, which a single source dictionary cannot contain under the same
                // default Guid equality.
                publicDictionary.Add(proxy_local, local);
            }
        }
    }
    /// <summary>
    /// This mirrors the from-proxy dictionary copy, with the same null handling and the same count.
    /// </summary>
    internal static void GuidStringDictionaryToProxy(IDictionary<Guid, string> publicDictionary, ref IDictionary<Guid, string> proxyDictionary, _api_publictype_tag_idictionary dummyvariable)
    {
        if (publicDictionary == null)
        {
            proxyDictionary = null;
        }
        else
        {
            proxyDictionary = new Dictionary<Guid, string>(publicDictionary.Count);
            foreach (KeyValuePair<Guid, string> current_local in publicDictionary)
            {
                Guid proxy_local;
                string local;
                proxy_local = current_local.Key;
                local = current_local.Value;
                proxyDictionary.Add(proxy_local, local);
            }
        }
    }
    /// <summary>
    /// Conversion is fully delegated to ConvertToPublicUIDocument.
    /// </summary>
    internal static void UIDocumentFromProxy(Autodesk.Revit.Proxy.UI.UIDocumentProxy pProxyObj, ref Autodesk.Revit.UI.UIDocument pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicUIDocument(pProxyObj, ref pPublicObj);
    }
    internal static void ModelPathToProxy(Autodesk.Revit.DB.ModelPath pPublicObj, ref Autodesk.Revit.Proxy.DB.ModelPathProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
    {
        // A reference null test through object. For a non-null path, getProxy's result is used
        // directly as the ModelPathProxy.
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Same shape as the model path converter: an object-cast null test, then getProxy.
    /// </summary>
    internal static void OpenOptionsToProxy(Autodesk.Revit.DB.OpenOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.OpenOptionsProxy pProxyObj, _api_publictype_tag_commontype dummyvariable)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// The cloud-open callback interface is converted to its proxy base only in this direction,
    /// through ToProxyOpenFromCloudCallback.
    /// </summary>
    internal static void OpenFromCloudCallbackToProxy(Autodesk.Revit.DB.IOpenFromCloudCallback pPublicObj, ref Autodesk.Revit.Proxy.DB.IOpenFromCloudCallbackBase pProxyObj, _api_publictype_tag_interface dummyvariable)
    {
        ToProxyOpenFromCloudCallback(pPublicObj, ref pProxyObj);
    }
    /// <summary>
    /// This is the first of a run of event-argument converters. Each hands the proxy event args to
    /// its matching ConvertToPublic… helper and adds no logic of its own.
    /// </summary>
    internal static void ViewActivatingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ViewActivatingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ViewActivatingEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicViewActivatingEventArgs(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Converts an untyped proxy by asking PublicAPIRuntimeMap for a creator that matches that
    /// object. Null in gives null out.
    /// </summary>
    internal static void ObjectFromProxy(object pProxyObj, ref object pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator creator_local = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            // When no creator is found, the ref output is left untouched, so the caller keeps
            // whatever value it passed in rather than receiving null.
            if (creator_local != null)
            {
                // The creator is a delegate invoked with the proxy, and whatever it returns
                // becomes the public object.
                pPublicObj = creator_local(pProxyObj);
            }
        }
    }
    internal static void ViewActivatedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ViewActivatedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ViewActivatedEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicViewActivatedEventArgs(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Dialog-box-showing args are converted entirely by ConvertToPublicDialogBoxShowingEventArgs.
    /// Any null handling lies in that helper.
    /// </summary>
    internal static void DialogBoxShowingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.DialogBoxShowingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicDialogBoxShowingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void FormulaEditingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.FormulaEditingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.FormulaEditingEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicFormulaEditingEventArgs(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Idling args follow the same forwarding pattern as the other event converters.
    /// </summary>
    internal static void IdlingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.IdlingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.IdlingEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicIdlingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ApplicationClosingEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.ApplicationClosingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ApplicationClosingEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicApplicationClosingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void DisplayingOptionsDialogEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.DisplayingOptionsDialogEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicDisplayingOptionsDialogEventArgs(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Both dockable-frame event converters, visibility and focus, forward to their own
    /// ConvertToPublic… helpers.
    /// </summary>
    internal static void DockableFrameVisibilityChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.DockableFrameVisibilityChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicDockableFrameVisibilityChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void DockableFrameFocusChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.DockableFrameFocusChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicDockableFrameFocusChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void FabricationPartBrowserChangedEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.FabricationPartBrowserChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.FabricationPartBrowserChangedEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicFabricationPartBrowserChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The transferring and transferred project-standards converters each forward to a separate
    /// helper, one per event args type.
    /// </summary>
    internal static void TransferringProjectStandardsEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.TransferringProjectStandardsEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.TransferringProjectStandardsEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicTransferringProjectStandardsEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void TransferredProjectStandardsEventArgsFromProxy(Autodesk.Revit.Proxy.UI.Events.TransferredProjectStandardsEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.TransferredProjectStandardsEventArgs pPublicObj, _api_publictype_tag_commontype dummyvariable)
    {
        ConvertToPublicTransferredProjectStandardsEventArgs(pProxyObj, ref pPublicObj);
    }
}
