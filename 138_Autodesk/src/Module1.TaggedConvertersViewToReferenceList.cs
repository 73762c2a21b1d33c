/*
 * Converts Revit API objects between their public form and their proxy form, in both directions,
 * one type or container type per method. Each method returns nothing and hands its result back
 * through a ref parameter. For class types, the ToProxy half reads the proxy straight off a
 * non-null public object through getProxy and maps null to null. The FromProxy half, and both
 * halves for interface types, pass the ref on to a Module1 helper defined elsewhere. Enums are
 * converted by a numeric cast, and a Guid is copied as is. The list, collection and dictionary
 * methods build a new container sized to the source and convert it element by element in
 * enumeration order. None of the methods touch any fields, so calls do not depend on each other or
 * on call order.
 */
using System;
using System.Collections.Generic;
partial class Module1 {
    /// <summary>
    /// The result of getProxy is narrowed with an as cast, so if it is not a ViewProxy, pProxyObj
    /// becomes null instead of an InvalidCastException being thrown. The other ToProxy methods in
    /// this file assign getProxy directly.
    /// </summary>
    internal static void ViewToProxy(Autodesk.Revit.DB.View pPublicObj, ref Autodesk.Revit.Proxy.DB.ViewProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // A null View yields a null proxy, and getProxy is never invoked on a null reference.
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            // A non-null View whose proxy is some other proxy type also ends up as null here, so a
            // null result does not prove that the input was null.
            pProxyObj = (pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ViewProxy);
        }
    }
    /// <summary>
    /// Null handling and the construction of the public ModelPath are both left to
    /// ToPublicModelPath. The ref is passed straight through, so the helper writes directly into
    /// the caller's variable.
    /// </summary>
    internal static void ModelPathFromProxy(Autodesk.Revit.Proxy.DB.ModelPathProxy pProxyObj, ref Autodesk.Revit.DB.ModelPath pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ToPublicModelPath(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// getProxy's result is assigned without a cast, which compiles only because it is already
    /// implicitly convertible to XYZProxy. A null point maps to a null proxy.
    /// </summary>
    internal static void XyzToProxy(Autodesk.Revit.DB.XYZ pPublicObj, ref Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Whatever ToPublicXYZ stores in pPublicObj, including its treatment of a null proxy, is what
    /// the caller receives.
    /// </summary>
    internal static void XyzFromProxy(Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj, ref Autodesk.Revit.DB.XYZ pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ToPublicXYZ(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Only the proxy-to-public direction of the manager is defined in this file. Wrapping is
    /// delegated to ToPublicFormaUIMLManager.
    /// </summary>
    internal static void FormaUIMLManagerFromProxy(Autodesk.Revit.Proxy.UI.FormaUIMLManagerProxy pProxyObj, ref Autodesk.Revit.UI.FormaUIMLManager pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ToPublicFormaUIMLManager(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// For this interface type, both directions go through Convert helpers rather than getProxy.
    /// This lets the helper decide how a callback object is represented on the other side.
    /// </summary>
    internal static void FormaUIMLCallbackFromProxy(Autodesk.Revit.Proxy.UI.IFormaUIMLCallbackBase pProxyObj, ref Autodesk.Revit.UI.IFormaUIMLCallback pPublicObj, _api_publictype_tag_interface __unnamed002)
    {
        Module1.ConvertFormaUIMLCallbackToPublic(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The mirror of FormaUIMLCallbackFromProxy. The public callback is handed unchanged to
    /// ConvertFormaUIMLCallbackToProxy together with the caller's ref slot.
    /// </summary>
    internal static void FormaUIMLCallbackToProxy(Autodesk.Revit.UI.IFormaUIMLCallback pPublicObj, ref Autodesk.Revit.Proxy.UI.IFormaUIMLCallbackBase pProxyObj, _api_publictype_tag_interface __unnamed002)
    {
        Module1.ConvertFormaUIMLCallbackToProxy(pPublicObj, ref pProxyObj);
    }
    /// <summary>
    /// Proxy-to-public only. ToPublicFormaNotificationManager fills the caller's variable.
    /// </summary>
    internal static void FormaNotificationManagerFromProxy(Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy pProxyObj, ref Autodesk.Revit.UI.FormaNotificationManager pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ToPublicFormaNotificationManager(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// As with the UIML callback, the interface-typed callback is converted by a dedicated helper
    /// in each direction, not by getProxy.
    /// </summary>
    internal static void FormaNotificationCallbackFromProxy(Autodesk.Revit.Proxy.UI.IFormaNotificationManagerCallbackBase pProxyObj, ref Autodesk.Revit.UI.IFormaNotificationManagerCallback pPublicObj, _api_publictype_tag_interface __unnamed002)
    {
        Module1.ConvertFormaNotificationManagerCallbackToPublic(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Delegates the public-to-proxy direction of the notification callback to
    /// ConvertFormaNotificationManagerCallbackToProxy.
    /// </summary>
    internal static void FormaNotificationCallbackToProxy(Autodesk.Revit.UI.IFormaNotificationManagerCallback pPublicObj, ref Autodesk.Revit.Proxy.UI.IFormaNotificationManagerCallbackBase pProxyObj, _api_publictype_tag_interface __unnamed002)
    {
        Module1.ConvertFormaNotificationManagerCallbackToProxy(pPublicObj, ref pProxyObj);
    }
    /// <summary>
    /// An explicit enum-to-enum cast keeps the underlying integer and is not range-checked. A
    /// public value whose integer has no named proxy member still converts, and the number is
    /// carried over unchanged. For example, underlying value 2 becomes proxy value 2.
    /// </summary>
    internal static void FormaNotificationIconToProxy(Autodesk.Revit.UI.FormaNotificationIcon publicObj, ref Autodesk.Revit.Proxy.UI.FormaNotificationIconProxy proxyObj, _api_publictype_tag_enum __unnamed002)
    {
        proxyObj = (Autodesk.Revit.Proxy.UI.FormaNotificationIconProxy)publicObj;
    }
    /// <summary>
    /// Same numeric cast as the icon enum: the duration value crosses over by its integer, whatever
    /// the member names.
    /// </summary>
    internal static void FormaNotificationDurationToProxy(Autodesk.Revit.UI.FormaNotificationDuration publicObj, ref Autodesk.Revit.Proxy.UI.FormaNotificationDurationProxy proxyObj, _api_publictype_tag_enum __unnamed002)
    {
        proxyObj = (Autodesk.Revit.Proxy.UI.FormaNotificationDurationProxy)publicObj;
    }
    /// <summary>
    /// Same null-to-null, getProxy pattern as the other class-type ToProxy methods; the reverse
    /// direction is SyncWithScenarioDataFromProxy.
    /// </summary>
    internal static void SyncWithScenarioDataToProxy(Autodesk.Revit.UI.SyncWithScenarioData pPublicObj, ref Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Element conversion reads the proxy through getProxy with no narrowing. Contrast ViewToProxy,
    /// which must narrow with as to get a ViewProxy.
    /// </summary>
    internal static void ElementToProxy(Autodesk.Revit.DB.Element pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Only the proxy-to-public direction is defined here for geometry. ToPublicGeometryElement
    /// decides how the public object is built.
    /// </summary>
    internal static void GeometryElementFromProxy(Autodesk.Revit.Proxy.DB.GeometryElementProxy pProxyObj, ref Autodesk.Revit.DB.GeometryElement pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ToPublicGeometryElement(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// ContextMenu is converted only from proxy to public in this file, through
    /// ToPublicContextMenu.
    /// </summary>
    internal static void ContextMenuFromProxy(Autodesk.Revit.Proxy.UI.ContextMenuProxy pProxyObj, ref Autodesk.Revit.UI.ContextMenu pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ToPublicContextMenu(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// ICustomFieldProperties is an interface, so it is not asked for getProxy.
    /// ConvertCustomFieldPropertiesToProxy produces the proxy, and its reverse is
    /// CustomFieldPropertiesFromProxy.
    /// </summary>
    internal static void CustomFieldPropertiesToProxy(Autodesk.Revit.DB.ICustomFieldProperties pPublicObj, ref Autodesk.Revit.Proxy.DB.ICustomFieldPropertiesBase pProxyObj, _api_publictype_tag_interface __unnamed002)
    {
        Module1.ConvertCustomFieldPropertiesToProxy(pPublicObj, ref pProxyObj);
    }
    /// <summary>
    /// ScheduleField follows the class-type pattern: null in gives null out, otherwise the object's
    /// own getProxy result.
    /// </summary>
    internal static void ScheduleFieldToProxy(Autodesk.Revit.DB.ScheduleField pPublicObj, ref Autodesk.Revit.Proxy.DB.ScheduleFieldProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse of CustomFieldPropertiesToProxy, delegated to ConvertCustomFieldPropertiesToPublic.
    /// </summary>
    internal static void CustomFieldPropertiesFromProxy(Autodesk.Revit.Proxy.DB.ICustomFieldPropertiesBase pProxyObj, ref Autodesk.Revit.DB.ICustomFieldProperties pPublicObj, _api_publictype_tag_interface __unnamed002)
    {
        Module1.ConvertCustomFieldPropertiesToPublic(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Guid is the same struct type on both sides, so no wrapper is involved and the value is
    /// copied. Changing proxyObj afterwards cannot affect publicObj.
    /// </summary>
    internal static void GuidToProxy(System.Guid publicObj, ref System.Guid proxyObj, _api_publictype_tag_implicit __unnamed002)
    {
        // Guid is a value type, so this assignment and the next each make a full copy; no null
        // case exists.
        System.Guid guidValue = publicObj;
        proxyObj = guidValue;
    }
    /// <summary>
    /// Pairs with ScheduleFieldToProxy; ToPublicScheduleField builds the public object.
    /// </summary>
    internal static void ScheduleFieldFromProxy(Autodesk.Revit.Proxy.DB.ScheduleFieldProxy pProxyObj, ref Autodesk.Revit.DB.ScheduleField pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ToPublicScheduleField(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The method name is shortened but the types are the full duct fitting and accessory
    /// pressure-drop UI data. Null is preserved, and otherwise the proxy comes from getProxy.
    /// </summary>
    internal static void DuctFittingPressureDropUIDataToProxy(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse direction, delegated to ToPublicDuctFittingPressureDropUIData.
    /// </summary>
    internal static void DuctFittingPressureDropUIDataFromProxy(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ToPublicDuctFittingPressureDropUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Electrical analytical load-combination UI data: a null public object maps to a null proxy.
    /// </summary>
    internal static void ElectricalLoadCombinationUIDataToProxy(Autodesk.Revit.UI.Electrical.ElectricalAnalyticalLoadCombinationUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Electrical.ElectricalAnalyticalLoadCombinationUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Unlike most FromProxy methods here, the helper used is the ConvertToPublic form rather than
    /// ToPublic, though it is called the same way, with the ref passed through.
    /// </summary>
    internal static void ElectricalLoadCombinationUIDataFromProxy(Autodesk.Revit.Proxy.UI.Electrical.ElectricalAnalyticalLoadCombinationUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Electrical.ElectricalAnalyticalLoadCombinationUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicElectricalAnalyticalLoadCombinationUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// ExtendedPropertiesLinkUIData to proxy via getProxy, with null kept as null.
    /// </summary>
    internal static void ExtendedPropertiesLinkUIDataToProxy(Autodesk.Revit.UI.ExtendedPropertiesLinkUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.ExtendedPropertiesLinkUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse of ExtendedPropertiesLinkUIDataToProxy, via
    /// ConvertToPublicExtendedPropertiesLinkUIData.
    /// </summary>
    internal static void ExtendedPropertiesLinkUIDataFromProxy(Autodesk.Revit.Proxy.UI.ExtendedPropertiesLinkUIDataProxy pProxyObj, ref Autodesk.Revit.UI.ExtendedPropertiesLinkUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicExtendedPropertiesLinkUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// A null source list gives a null result, while an empty source gives a new empty list, so the
    /// caller can tell the two apart. Otherwise the result is a new List with the same count and
    /// order as proxyList, and duplicates are kept. For example, proxies [p1, p2, p1] become three
    /// public items in that order.
    /// </summary>
    internal static void ExternalDataItemListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy> proxyList, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerDataItem> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null) {
            publicList = null;
            return ;
        }
        // Sizing the list to proxyList.Count means adding the items never has to grow the backing
        // array. The list is stored in the ref before the loop, so if a conversion throws, the
        // caller's variable already holds the partly filled list.
        publicList = new System.Collections.Generic.List<Autodesk.Revit.UI.ExternalDataManagerDataItem>(proxyList.Count);
        // The enumerator is managed by hand with try/finally, which gives the same disposal as a
        // foreach. Dispose runs even if ToPublicExternalDataManagerDataItem throws partway
        // through.
        System.Collections.Generic.IEnumerator<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy> enumerator = proxyList.GetEnumerator();
        Autodesk.Revit.UI.ExternalDataManagerDataItem publicItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy proxyItem = enumerator.Current;
                // Resetting publicItem before each call means an item the helper leaves unassigned
                // is added as null, not as a repeat of the previous element.
                publicItem = null;
                Module1.ToPublicExternalDataManagerDataItem(proxyItem, ref publicItem);
                publicList.Add(publicItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Public-to-proxy for a list of item ids. Each element is converted inline through getProxy
    /// rather than by a helper, and null elements stay null in the same position, so the output
    /// count always equals the input count.
    /// </summary>
    internal static void ExternalDataItemIdListToProxy(System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerDataItemId> publicList, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy> proxyList, _api_publictype_tag_ilist __unnamed002)
    {
        if (publicList == null) {
            proxyList = null;
            return ;
        }
        proxyList = new System.Collections.Generic.List<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy>(publicList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.UI.ExternalDataManagerDataItemId> enumerator = publicList.GetEnumerator();
        // proxyItem lives outside the loop but is assigned on both branches of each pass, so no
        // value carries over from one element to the next.
        Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy proxyItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.UI.ExternalDataManagerDataItemId publicItem = enumerator.Current;
                if (publicItem == null) {
                    proxyItem = null;
                } else {
                    proxyItem = publicItem.getProxy();
                }
                proxyList.Add(proxyItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Same shape as ExternalDataItemListFromProxy, but for tools. Null becomes null, empty becomes
    /// empty, and otherwise each proxy goes through ToPublicExternalDataManagerTool in order.
    /// </summary>
    internal static void ExternalDataToolListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy> proxyList, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerTool> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null) {
            publicList = null;
            return ;
        }
        publicList = new System.Collections.Generic.List<Autodesk.Revit.UI.ExternalDataManagerTool>(proxyList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy> enumerator = proxyList.GetEnumerator();
        Autodesk.Revit.UI.ExternalDataManagerTool publicItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy proxyItem = enumerator.Current;
                // Cleared so that a helper call that does not write the ref adds null instead of
                // the previous tool.
                publicItem = null;
                Module1.ToPublicExternalDataManagerTool(proxyItem, ref publicItem);
                publicList.Add(publicItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Data items in the public-to-proxy direction. A null element becomes a null slot without
    /// calling getProxy, and order and duplicates follow the source.
    /// </summary>
    internal static void ExternalDataItemListToProxy(System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerDataItem> publicList, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy> proxyList, _api_publictype_tag_ilist __unnamed002)
    {
        if (publicList == null) {
            proxyList = null;
            return ;
        }
        // The ref is assigned before iteration, so an exception from a getProxy call leaves the
        // caller holding the items converted so far.
        proxyList = new System.Collections.Generic.List<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy>(publicList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.UI.ExternalDataManagerDataItem> enumerator = publicList.GetEnumerator();
        Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy proxyItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.UI.ExternalDataManagerDataItem publicItem = enumerator.Current;
                if (publicItem == null) {
                    proxyItem = null;
                } else {
                    proxyItem = publicItem.getProxy();
                }
                proxyList.Add(proxyItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Proxy ids to public ids via ToPublicExternalDataManagerDataItemId, one call per element. A
    /// source of n items always yields n entries, possibly null ones.
    /// </summary>
    internal static void ExternalDataItemIdListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy> proxyList, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerDataItemId> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null) {
            publicList = null;
            return ;
        }
        publicList = new System.Collections.Generic.List<Autodesk.Revit.UI.ExternalDataManagerDataItemId>(proxyList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy> enumerator = proxyList.GetEnumerator();
        Autodesk.Revit.UI.ExternalDataManagerDataItemId publicItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy proxyItem = enumerator.Current;
                // Reset per element so that an unwritten ref adds null rather than the last id.
                publicItem = null;
                Module1.ToPublicExternalDataManagerDataItemId(proxyItem, ref publicItem);
                publicList.Add(publicItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Tools in the public-to-proxy direction, inline through getProxy. Nulls are kept in place, so
    /// index i of the result matches index i of publicList.
    /// </summary>
    internal static void ExternalDataToolListToProxy(System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerTool> publicList, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy> proxyList, _api_publictype_tag_ilist __unnamed002)
    {
        if (publicList == null) {
            proxyList = null;
            return ;
        }
        proxyList = new System.Collections.Generic.List<Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy>(publicList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.UI.ExternalDataManagerTool> enumerator = publicList.GetEnumerator();
        Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy proxyItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.UI.ExternalDataManagerTool publicItem = enumerator.Current;
                if (publicItem == null) {
                    proxyItem = null;
                } else {
                    proxyItem = publicItem.getProxy();
                }
                proxyList.Add(proxyItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// External resource load data, public to proxy. A null list gives null, an empty list gives a
    /// new empty list, and null elements map to null elements.
    /// </summary>
    internal static void ExternalResourceLoadDataListToProxy(System.Collections.Generic.IList<Autodesk.Revit.DB.ExternalResourceLoadData> publicList, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> proxyList, _api_publictype_tag_ilist __unnamed002)
    {
        if (publicList == null) {
            proxyList = null;
            return ;
        }
        // Capacity equals the source count, so the n Add calls never trigger a resize.
        proxyList = new System.Collections.Generic.List<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy>(publicList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.DB.ExternalResourceLoadData> enumerator = publicList.GetEnumerator();
        Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy proxyItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.DB.ExternalResourceLoadData publicItem = enumerator.Current;
                if (publicItem == null) {
                    proxyItem = null;
                } else {
                    proxyItem = publicItem.getProxy();
                }
                proxyList.Add(proxyItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Browse result type crosses by a plain enum cast, so the integer is kept and no range check
    /// is made.
    /// </summary>
    internal static void ExternalResourceBrowseResultTypeToProxy(Autodesk.Revit.DB.ExternalResourceUIBrowseResultType publicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy proxyObj, _api_publictype_tag_enum __unnamed002)
    {
        proxyObj = (Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy)publicObj;
    }
    /// <summary>
    /// Reverse of ExternalResourceLoadDataListToProxy. Each proxy goes through
    /// ToPublicExternalResourceLoadData, and the result has the same length and order.
    /// </summary>
    internal static void ExternalResourceLoadDataListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> proxyList, ref System.Collections.Generic.IList<Autodesk.Revit.DB.ExternalResourceLoadData> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null) {
            publicList = null;
            return ;
        }
        publicList = new System.Collections.Generic.List<Autodesk.Revit.DB.ExternalResourceLoadData>(proxyList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> enumerator = proxyList.GetEnumerator();
        Autodesk.Revit.DB.ExternalResourceLoadData publicItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy proxyItem = enumerator.Current;
                // Cleared before each helper call so a skipped write yields null instead of a
                // duplicate of the previous element.
                publicItem = null;
                Module1.ToPublicExternalResourceLoadData(proxyItem, ref publicItem);
                publicList.Add(publicItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Cast back in the other direction. If both enums share an underlying type, a value sent
    /// through ExternalResourceBrowseResultTypeToProxy and back comes out unchanged.
    /// </summary>
    internal static void ExternalResourceBrowseResultTypeFromProxy(Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy proxyObj, ref Autodesk.Revit.DB.ExternalResourceUIBrowseResultType publicObj, _api_publictype_tag_enum __unnamed002)
    {
        publicObj = (Autodesk.Revit.DB.ExternalResourceUIBrowseResultType)proxyObj;
    }
    /// <summary>
    /// Proxy element ids to public ElementIds via ToPublicElementId. The only ElementId conversion
    /// in this file going the other way is ElementIdCollectionToProxy, which takes an ICollection
    /// rather than an IList.
    /// </summary>
    internal static void ElementIdListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ElementIdProxy> proxyList, ref System.Collections.Generic.IList<Autodesk.Revit.DB.ElementId> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null) {
            publicList = null;
            return ;
        }
        publicList = new System.Collections.Generic.List<Autodesk.Revit.DB.ElementId>(proxyList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.Proxy.DB.ElementIdProxy> enumerator = proxyList.GetEnumerator();
        Autodesk.Revit.DB.ElementId publicItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.Proxy.DB.ElementIdProxy proxyItem = enumerator.Current;
                // Reset so each Add uses only what this pass's helper call wrote.
                publicItem = null;
                Module1.ToPublicElementId(proxyItem, ref publicItem);
                publicList.Add(publicItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Both sides use IDictionary&lt;string,int&gt;, so no element conversion takes place. The
    /// entries are copied into a new Dictionary, and later changes to either dictionary do not show
    /// in the other. For example, {"a":1, "b":2} gives a new dictionary with those same two pairs.
    /// </summary>
    internal static void StringIntDictionaryFromProxy(System.Collections.Generic.IDictionary<string, int> proxyDictionary, ref System.Collections.Generic.IDictionary<string, int> publicDictionary, _api_publictype_tag_idictionary __unnamed002)
    {
        if (proxyDictionary == null) {
            publicDictionary = null;
            return ;
        }
        // The new Dictionary uses the default string comparer, not the source's comparer. If the
        // source matched keys without regard to case, the copy will be case-sensitive.
        publicDictionary = new System.Collections.Generic.Dictionary<string, int>(proxyDictionary.Count);
        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, int>> enumerator = proxyDictionary.GetEnumerator();
        try {
            while (enumerator.MoveNext()) {
                string publicKey = null;
                int publicValue = 0;
                System.Collections.Generic.KeyValuePair<string, int> pair = enumerator.Current;
                publicKey = pair.Key;
                publicValue = pair.Value;
                // Add, unlike the indexer, throws ArgumentException on a key already present. That
                // can happen only if two keys distinct under the source's comparer are equal under
                // the default one.
                publicDictionary.Add(publicKey, publicValue);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Reverse of SyncWithScenarioDataToProxy, delegated to ConvertToPublicSyncWithScenarioData.
    /// </summary>
    internal static void SyncWithScenarioDataFromProxy(Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy pProxyObj, ref Autodesk.Revit.UI.SyncWithScenarioData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicSyncWithScenarioData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Mirror of StringIntDictionaryFromProxy: a null source gives null, and otherwise every pair
    /// is copied unchanged into a new Dictionary with the default comparer and capacity equal to
    /// the source count.
    /// </summary>
    internal static void StringIntDictionaryToProxy(System.Collections.Generic.IDictionary<string, int> publicDictionary, ref System.Collections.Generic.IDictionary<string, int> proxyDictionary, _api_publictype_tag_idictionary __unnamed002)
    {
        if (publicDictionary == null) {
            proxyDictionary = null;
            return ;
        }
        // The ref is set before copying, so if Add throws partway, the caller sees a partial
        // dictionary.
        proxyDictionary = new System.Collections.Generic.Dictionary<string, int>(publicDictionary.Count);
        System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, int>> enumerator = publicDictionary.GetEnumerator();
        try {
            while (enumerator.MoveNext()) {
                string proxyKey = null;
                int proxyValue = 0;
                System.Collections.Generic.KeyValuePair<string, int> pair = enumerator.Current;
                proxyKey = pair.Key;
                proxyValue = pair.Value;
                proxyDictionary.Add(proxyKey, proxyValue);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// IFC external service UI data to proxy: null is kept, otherwise getProxy is used.
    /// </summary>
    internal static void IfcExternalServiceUIDataToProxy(Autodesk.Revit.UI.IFCExternalServiceUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.IFCExternalServiceUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse direction via ConvertToPublicIFCExternalServiceUIData.
    /// </summary>
    internal static void IfcExternalServiceUIDataFromProxy(Autodesk.Revit.Proxy.UI.IFCExternalServiceUIDataProxy pProxyObj, ref Autodesk.Revit.UI.IFCExternalServiceUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicIFCExternalServiceUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Macro manager UI data follows the class-type ToProxy pattern.
    /// </summary>
    internal static void MacroManagerUIDataToProxy(Autodesk.Revit.UI.MacroManagerUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.MacroManagerUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicMacroManagerUIData.
    /// </summary>
    internal static void MacroManagerUIDataFromProxy(Autodesk.Revit.Proxy.UI.MacroManagerUIDataProxy pProxyObj, ref Autodesk.Revit.UI.MacroManagerUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicMacroManagerUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Pipe fitting and accessory pressure-drop UI data, the plumbing counterpart of the duct
    /// methods above; null maps to null.
    /// </summary>
    internal static void PipeFittingPressureDropUIDataToProxy(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicPipeFittingAndAccessoryPressureDropUIData. Note that the helper
    /// name keeps the full type name, unlike this method's.
    /// </summary>
    internal static void PipeFittingPressureDropUIDataFromProxy(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicPipeFittingAndAccessoryPressureDropUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Revisions-on-sheet UI service data to proxy via getProxy.
    /// </summary>
    internal static void RevisionsOnSheetUIServiceDataToProxy(Autodesk.Revit.UI.RevisionsOnSheetUIServiceData pPublicObj, ref Autodesk.Revit.Proxy.UI.RevisionsOnSheetUIServiceDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicRevisionsOnSheetUIServiceData.
    /// </summary>
    internal static void RevisionsOnSheetUIServiceDataFromProxy(Autodesk.Revit.Proxy.UI.RevisionsOnSheetUIServiceDataProxy pProxyObj, ref Autodesk.Revit.UI.RevisionsOnSheetUIServiceData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicRevisionsOnSheetUIServiceData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Site linker UI data to proxy, null-preserving.
    /// </summary>
    internal static void SiteLinkerUIDataToProxy(Autodesk.Revit.UI.SiteLinkerUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.SiteLinkerUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicSiteLinkerUIData.
    /// </summary>
    internal static void SiteLinkerUIDataFromProxy(Autodesk.Revit.Proxy.UI.SiteLinkerUIDataProxy pProxyObj, ref Autodesk.Revit.UI.SiteLinkerUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicSiteLinkerUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Snapping service data to proxy, null-preserving.
    /// </summary>
    internal static void SnappingServiceDataToProxy(Autodesk.Revit.UI.SnappingServiceData pPublicObj, ref Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicSnappingServiceData.
    /// </summary>
    internal static void SnappingServiceDataFromProxy(Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj, ref Autodesk.Revit.UI.SnappingServiceData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicSnappingServiceData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Temporary graphics command data to proxy, null-preserving.
    /// </summary>
    internal static void TemporaryGraphicsCommandDataToProxy(Autodesk.Revit.UI.TemporaryGraphicsCommandData pPublicObj, ref Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicTemporaryGraphicsCommandData.
    /// </summary>
    internal static void TemporaryGraphicsCommandDataFromProxy(Autodesk.Revit.Proxy.UI.TemporaryGraphicsCommandDataProxy pProxyObj, ref Autodesk.Revit.UI.TemporaryGraphicsCommandData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicTemporaryGraphicsCommandData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// View sheet set UI data to proxy, null-preserving.
    /// </summary>
    internal static void ViewSheetSetUIDataToProxy(Autodesk.Revit.UI.ViewSheetSetUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.ViewSheetSetUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicViewSheetSetUIData.
    /// </summary>
    internal static void ViewSheetSetUIDataFromProxy(Autodesk.Revit.Proxy.UI.ViewSheetSetUIDataProxy pProxyObj, ref Autodesk.Revit.UI.ViewSheetSetUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicViewSheetSetUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The application object converts like any other class type: a null Application gives a null
    /// ApplicationProxy.
    /// </summary>
    internal static void ApplicationToProxy(Autodesk.Revit.ApplicationServices.Application pPublicObj, ref Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicApplication.
    /// </summary>
    internal static void ApplicationFromProxy(Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy pProxyObj, ref Autodesk.Revit.ApplicationServices.Application pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicApplication(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// DialogOptionsBase is converted through the base type's getProxy, and the result is typed
    /// only as DialogOptionsBaseProxy.
    /// </summary>
    internal static void DialogOptionsBaseToProxy(Autodesk.Revit.DB.DialogOptions.DialogOptionsBase pPublicObj, ref Autodesk.Revit.Proxy.DB.DialogOptions.DialogOptionsBaseProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null) {
            pProxyObj = null;
        } else {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    /// <summary>
    /// Reverse via ConvertToPublicDialogOptionsBase, which receives the caller's DialogOptionsBase
    /// slot.
    /// </summary>
    internal static void DialogOptionsBaseFromProxy(Autodesk.Revit.Proxy.DB.DialogOptions.DialogOptionsBaseProxy pProxyObj, ref Autodesk.Revit.DB.DialogOptions.DialogOptionsBase pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        Module1.ConvertToPublicDialogOptionsBase(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The result is a List exposed as ICollection. It keeps duplicates and follows the source's
    /// enumeration order, which for an unordered source such as a set is whatever order that set
    /// enumerates in.
    /// </summary>
    internal static void ElementIdCollectionToProxy(System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> publicCollection, ref System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.ElementIdProxy> proxyCollection, _api_publictype_tag_icollection __unnamed002)
    {
        if (publicCollection == null) {
            proxyCollection = null;
            return ;
        }
        // Capacity comes from the ICollection's Count. A null source gives null, and an empty
        // source gives an empty list.
        proxyCollection = new System.Collections.Generic.List<Autodesk.Revit.Proxy.DB.ElementIdProxy>(publicCollection.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.DB.ElementId> enumerator = publicCollection.GetEnumerator();
        Autodesk.Revit.Proxy.DB.ElementIdProxy proxyItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.DB.ElementId publicItem = enumerator.Current;
                // Null ids are kept as null entries rather than dropped, so the result's Count
                // matches the source's.
                if (publicItem == null) {
                    proxyItem = null;
                } else {
                    proxyItem = publicItem.getProxy();
                }
                proxyCollection.Add(proxyItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
    /// <summary>
    /// Proxy references to public References. A null list gives null, and otherwise there is one
    /// entry per proxy, in order, each built by ToPublicReference.
    /// </summary>
    internal static void ReferenceListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ReferenceProxy> proxyList, ref System.Collections.Generic.IList<Autodesk.Revit.DB.Reference> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null) {
            publicList = null;
            return ;
        }
        // Stored in the ref before the loop, so a failing conversion leaves the caller with the
        // references converted so far.
        publicList = new System.Collections.Generic.List<Autodesk.Revit.DB.Reference>(proxyList.Count);
        System.Collections.Generic.IEnumerator<Autodesk.Revit.Proxy.DB.ReferenceProxy> enumerator = proxyList.GetEnumerator();
        Autodesk.Revit.DB.Reference publicItem = null;
        try {
            while (enumerator.MoveNext()) {
                Autodesk.Revit.Proxy.DB.ReferenceProxy proxyItem = enumerator.Current;
                // Cleared each pass so an unwritten ref adds null, not the previous Reference.
                publicItem = null;
                Module1.ToPublicReference(proxyItem, ref publicItem);
                publicList.Add(publicItem);
            }
        } finally {
            if (enumerator != null) {
                enumerator.Dispose();
            }
        }
    }
}
