internal partial class Module1 {
    /// <summary>
    /// Records the pairing of the public WorksharingDialogOptions type with its proxy class in
    /// PublicAPITypeMap. The public type is the first argument and the proxy type the second. No
    /// object is converted here; only the type-to-type association is registered.
    /// </summary>
    internal static void RegisterWorksharingDialogOptionsMap(){
        System.Type pClassOfProxy = typeof(Autodesk.Revit.Proxy.DB.DialogOptions.WorksharingDialogOptionsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.DB.DialogOptions.WorksharingDialogOptions), pClassOfProxy);
    }
    
    /// <summary>
    /// Identity conversion that assigns the same string reference. A null input yields null, and
    /// any earlier value in pPublicObj is overwritten without being read.
    /// </summary>
    internal static void StringToPublic(string pProxyObj, ref string pPublicObj){
        pPublicObj = pProxyObj;
    }
    
    /// <summary>
    /// Copies the int unchanged. Because the ref target is only written, whatever the caller's
    /// variable held before has no effect.
    /// </summary>
    internal static void IntToPublic(int pProxyObj, ref int pPublicObj){
        pPublicObj = pProxyObj;
    }
    
    /// <summary>
    /// An explicit cast between two enums converts by underlying number, not by member name. This
    /// stays correct only while both enums number their members the same. A number with no named
    /// member passes through without error; for example, a public value of 1 becomes whichever
    /// proxy member has the value 1.
    /// </summary>
    internal static void ToastDurationToProxy(Autodesk.Revit.UI.AToastNotificationDuration pPublicObj, ref Autodesk.Revit.Proxy.UI.AToastNotificationDurationProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.UI.AToastNotificationDurationProxy)pPublicObj;
    }
    
    /// <summary>
    /// Numeric enum cast, as in ToastDurationToProxy. An icon value outside the proxy enum's named
    /// members is carried over unchecked.
    /// </summary>
    internal static void ToastIconToProxy(Autodesk.Revit.UI.AToastNotificationIcon pPublicObj, ref Autodesk.Revit.Proxy.UI.AToastNotificationIconProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.UI.AToastNotificationIconProxy)pPublicObj;
    }
    
    /// <summary>
    /// Public UITheme to its proxy enum by underlying number. No range check is made, so an
    /// undefined theme value reaches the proxy side as is.
    /// </summary>
    internal static void UIThemeToProxy(Autodesk.Revit.UI.UITheme pPublicObj, ref Autodesk.Revit.Proxy.UI.UIThemeProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.UI.UIThemeProxy)pPublicObj;
    }
    
    /// <summary>
    /// The whole proxy-to-public color conversion, including whatever it does with a null proxy, is
    /// left to ToPublicColor, which writes straight into the caller's ref variable.
    /// </summary>
    internal static void ColorFromProxy(Autodesk.Revit.Proxy.DB.ColorProxy pProxyObj, ref Autodesk.Revit.DB.Color pPublicObj){
        Module1.ToPublicColor(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Reverse direction of UIThemeToProxy, again by numeric cast. A proxy value with no matching
    /// UITheme member is not rejected.
    /// </summary>
    internal static void UIThemeFromProxy(Autodesk.Revit.Proxy.UI.UIThemeProxy pProxyObj, ref Autodesk.Revit.UI.UITheme pPublicObj){
        pPublicObj = (Autodesk.Revit.UI.UITheme)pProxyObj;
    }
    
    /// <summary>
    /// A null color maps to a null proxy and returns early, so getProxy is never called on null.
    /// The `as` cast yields null instead of throwing when getProxy returns something that is not a
    /// ColorProxy, so a non-null color can still produce null here.
    /// </summary>
    internal static void ColorToProxy(Autodesk.Revit.DB.Color pPublicObj, ref Autodesk.Revit.Proxy.DB.ColorProxy pProxyObj){
        // `is null` tests the reference directly and ignores any overloaded == operator. The
        // converters for Autodesk.Revit.DB types in this class use this form, while those for UI
        // types use `== null`.
        if ((pPublicObj is null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ColorProxy;
    }
    
    /// <summary>
    /// Proxy dialog result to public enum by underlying number. The cast performs no validation, so
    /// an unknown result code passes through.
    /// </summary>
    internal static void ItemSelectionDialogResultFromProxy(Autodesk.Revit.Proxy.UI.ItemSelectionDialogResultProxy pProxyObj, ref Autodesk.Revit.UI.ItemSelectionDialogResult pPublicObj){
        pPublicObj = (Autodesk.Revit.UI.ItemSelectionDialogResult)pProxyObj;
    }
    
    /// <summary>
    /// Null in gives null out. Otherwise getProxy's result is assigned with no cast, which compiles
    /// only because its declared type is assignable to ContextMenuProxy.
    /// </summary>
    internal static void ContextMenuToProxy(Autodesk.Revit.UI.ContextMenu pPublicObj, ref Autodesk.Revit.Proxy.UI.ContextMenuProxy pProxyObj){
        // `== null` can go through a user-defined equality operator if the type declares one,
        // unlike the `is null` checks on the DB-side types.
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Same null-guard-then-getProxy shape as ContextMenuToProxy, applied to a single menu item.
    /// </summary>
    internal static void MenuItemToProxy(Autodesk.Revit.UI.MenuItem pPublicObj, ref Autodesk.Revit.Proxy.UI.MenuItemProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Building the public manager from its proxy, and any null handling, happens entirely inside
    /// ToPublicContextMenuManager.
    /// </summary>
    internal static void ContextMenuManagerFromProxy(Autodesk.Revit.Proxy.UI.ContextMenuManagerProxy pProxyObj, ref Autodesk.Revit.UI.ContextMenuManager pPublicObj){
        Module1.ToPublicContextMenuManager(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// An interface on the public side maps to a base interface on the proxy side.
    /// ConvertContextMenuCreatorToProxy fills the ref target, and no null check happens before the
    /// call.
    /// </summary>
    internal static void ContextMenuCreatorToProxy(Autodesk.Revit.UI.IContextMenuCreator pPublicObj, ref Autodesk.Revit.Proxy.UI.IContextMenuCreatorBase pProxyObj){
        Module1.ConvertContextMenuCreatorToProxy(pPublicObj, ref pProxyObj);
    }
    
    /// <summary>
    /// Copies the int unchanged, mirroring IntToPublic in the other direction.
    /// </summary>
    internal static void IntToProxy(int pPublicObj, ref int pProxyObj){
        pProxyObj = pPublicObj;
    }
    
    /// <summary>
    /// Copies the uint as is. Both sides are unsigned, so no sign change or range check applies.
    /// </summary>
    internal static void UIntFromProxy(uint pProxyObj, ref uint pPublicObj){
        pPublicObj = pProxyObj;
    }
    
    /// <summary>
    /// Copies the uint to the proxy side unchanged.
    /// </summary>
    internal static void UIntToProxy(uint pPublicObj, ref uint pProxyObj){
        pProxyObj = pPublicObj;
    }
    
    /// <summary>
    /// nint is copied through a local of the same type, so the value keeps the full native width of
    /// the running process with no narrowing.
    /// </summary>
    internal static void NIntFromProxy(nint pProxyObj, ref nint pPublicObj){
        nint value = pProxyObj;
        pPublicObj = value;
    }
    
    /// <summary>
    /// Same as NIntFromProxy in the opposite direction: a straight native-integer copy.
    /// </summary>
    internal static void NIntToProxy(nint pPublicObj, ref nint pProxyObj){
        nint value = pPublicObj;
        pProxyObj = value;
    }
    
    /// <summary>
    /// A null document yields a null proxy; otherwise the document's own proxy from getProxy is
    /// assigned directly.
    /// </summary>
    internal static void DocumentToProxy(Autodesk.Revit.DB.Document pPublicObj, ref Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj){
        if ((pPublicObj is null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// The public DockablePaneId is produced by ToPublicDockablePaneId. This method only forwards
    /// the ref target to it.
    /// </summary>
    internal static void DockablePaneIdFromProxy(Autodesk.Revit.Proxy.UI.DockablePaneIdProxy pProxyObj, ref Autodesk.Revit.UI.DockablePaneId pPublicObj){
        Module1.ToPublicDockablePaneId(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Dock position is converted by numeric enum cast, so it depends on both enums numbering their
    /// positions alike.
    /// </summary>
    internal static void DockPositionFromProxy(Autodesk.Revit.Proxy.UI.DockPositionProxy pProxyObj, ref Autodesk.Revit.UI.DockPosition pPublicObj){
        pPublicObj = (Autodesk.Revit.UI.DockPosition)pProxyObj;
    }
    
    /// <summary>
    /// The inverse numeric cast of DockPositionFromProxy. An undefined value is carried across
    /// without error.
    /// </summary>
    internal static void DockPositionToProxy(Autodesk.Revit.UI.DockPosition pPublicObj, ref Autodesk.Revit.Proxy.UI.DockPositionProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.UI.DockPositionProxy)pPublicObj;
    }
    
    /// <summary>
    /// Rectangle construction from the proxy is left to ToPublicRectangle.
    /// </summary>
    internal static void RectangleFromProxy(Autodesk.Revit.Proxy.DB.RectangleProxy pProxyObj, ref Autodesk.Revit.DB.Rectangle pPublicObj){
        Module1.ToPublicRectangle(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Null guard with `is null`, then the rectangle's own proxy is assigned without a cast.
    /// </summary>
    internal static void RectangleToProxy(Autodesk.Revit.DB.Rectangle pPublicObj, ref Autodesk.Revit.Proxy.DB.RectangleProxy pProxyObj){
        if ((pPublicObj is null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// A null pane gives a null proxy; otherwise getProxy supplies it. The null test uses `==`, as
    /// the other UI-type converters do.
    /// </summary>
    internal static void DockablePaneToProxy(Autodesk.Revit.UI.DockablePane pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Options are built by ToPublicDoubleClickOptions from the proxy. Null handling is decided
    /// there, not here.
    /// </summary>
    internal static void DoubleClickOptionsFromProxy(Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy pProxyObj, ref Autodesk.Revit.UI.DoubleClickOptions pPublicObj){
        Module1.ToPublicDoubleClickOptions(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Double-click target is mapped by underlying number. A value the proxy enum does not name is
    /// still cast without error.
    /// </summary>
    internal static void DoubleClickTargetToProxy(Autodesk.Revit.UI.DoubleClickTarget pPublicObj, ref Autodesk.Revit.Proxy.UI.DoubleClickTargetProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.UI.DoubleClickTargetProxy)pPublicObj;
    }
    
    /// <summary>
    /// Proxy double-click action to public enum, matched by number rather than name.
    /// </summary>
    internal static void DoubleClickActionFromProxy(Autodesk.Revit.Proxy.UI.DoubleClickActionProxy pProxyObj, ref Autodesk.Revit.UI.DoubleClickAction pPublicObj){
        pPublicObj = (Autodesk.Revit.UI.DoubleClickAction)pProxyObj;
    }
    
    /// <summary>
    /// The inverse numeric cast of DoubleClickActionFromProxy.
    /// </summary>
    internal static void DoubleClickActionToProxy(Autodesk.Revit.UI.DoubleClickAction pPublicObj, ref Autodesk.Revit.Proxy.UI.DoubleClickActionProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.UI.DoubleClickActionProxy)pPublicObj;
    }
    
    /// <summary>
    /// Extensible-storage entity conversion is done by ToPublicExtensibleStorageEntity, which
    /// writes into the caller's variable.
    /// </summary>
    internal static void EntityFromProxy(Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, ref Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj){
        Module1.ToPublicExtensibleStorageEntity(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// A null entity yields null; otherwise the entity's own proxy from getProxy is used directly.
    /// </summary>
    internal static void EntityToProxy(Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, ref Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj){
        if ((pPublicObj is null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Duct fitting and accessory data is built on the public side by
    /// ToPublicDuctFittingAndAccessoryData.
    /// </summary>
    internal static void DuctFittingDataFromProxy(Autodesk.Revit.Proxy.DB.Mechanical.DuctFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData pPublicObj){
        Module1.ToPublicDuctFittingAndAccessoryData(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Units are converted by ToPublicUnits. This method passes its arguments through unchanged.
    /// </summary>
    internal static void UnitsFromProxy(Autodesk.Revit.Proxy.DB.UnitsProxy pProxyObj, ref Autodesk.Revit.DB.Units pPublicObj){
        Module1.ToPublicUnits(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// The tag argument carries no data. Its type selects the three-argument
    /// DuctPressureDropItemsFromProxy overload that produces the public list.
    /// </summary>
    internal static void PressureDropUIDataListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem> pPublicObj){
        // A default value is enough because only the static type of the tag takes part in overload
        // resolution. Its contents are never read here.
        _api_publictype_tag_ilist tag = default;
        Module1.DuctPressureDropItemsFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Calls a method with the same name, reached only through the extra dictionary tag. Without
    /// that argument the call would bind to this two-argument method itself and recurse until the
    /// stack overflows.
    /// </summary>
    internal static void ElementIdMapFromProxy(System.Collections.Generic.IDictionary<Autodesk.Revit.Proxy.DB.ElementIdProxy, Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj, ref System.Collections.Generic.IDictionary<Autodesk.Revit.DB.ElementId, Autodesk.Revit.DB.ElementId> pPublicObj){
        _api_publictype_tag_idictionary tag = default;
        Module1.ElementIdMapFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// A null command gives a null proxy; otherwise the command's getProxy result is assigned
    /// directly.
    /// </summary>
    internal static void ExternalDataManagerCommandToProxy(Autodesk.Revit.UI.ExternalDataManagerCommand pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Besides the null guard, the `as` cast turns a getProxy result of the wrong type into null
    /// instead of an exception.
    /// </summary>
    internal static void ExternalDataManagerCommandIdToProxy(Autodesk.Revit.UI.ExternalDataManagerCommandId pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy;
    }
    
    /// <summary>
    /// The public command id comes from ToPublicExternalDataManagerCommandId. This method only
    /// forwards to it.
    /// </summary>
    internal static void ExternalDataManagerCommandIdFromProxy(Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerCommandId pPublicObj){
        Module1.ToPublicExternalDataManagerCommandId(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Null guard with `==`, then the data item's own proxy is assigned without a cast.
    /// </summary>
    internal static void ExternalDataManagerDataItemToProxy(Autodesk.Revit.UI.ExternalDataManagerDataItem pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Same shape for a data item id: null maps to null, otherwise getProxy's result is used.
    /// </summary>
    internal static void ExternalDataManagerDataItemIdToProxy(Autodesk.Revit.UI.ExternalDataManagerDataItemId pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Linked file status is converted by numeric enum cast, with no check that the value is a
    /// named member.
    /// </summary>
    internal static void LinkedFileStatusFromProxy(Autodesk.Revit.Proxy.DB.LinkedFileStatusProxy pProxyObj, ref Autodesk.Revit.DB.LinkedFileStatus pPublicObj){
        pPublicObj = (Autodesk.Revit.DB.LinkedFileStatus)pProxyObj;
    }
    
    /// <summary>
    /// The inverse numeric cast of LinkedFileStatusFromProxy.
    /// </summary>
    internal static void LinkedFileStatusToProxy(Autodesk.Revit.DB.LinkedFileStatus pPublicObj, ref Autodesk.Revit.Proxy.DB.LinkedFileStatusProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.DB.LinkedFileStatusProxy)pPublicObj;
    }
    
    /// <summary>
    /// Data item id conversion is left to ToPublicExternalDataManagerDataItemId.
    /// </summary>
    internal static void ExternalDataManagerDataItemIdFromProxy(Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerDataItemId pPublicObj){
        Module1.ToPublicExternalDataManagerDataItemId(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Copies the long unchanged. Full 64-bit range is preserved since both sides are long.
    /// </summary>
    internal static void LongToProxy(long pPublicObj, ref long pProxyObj){
        pProxyObj = pPublicObj;
    }
    
    /// <summary>
    /// Copies the long to the public side, mirroring LongToProxy.
    /// </summary>
    internal static void LongFromProxy(long pProxyObj, ref long pPublicObj){
        pPublicObj = pProxyObj;
    }
    
    /// <summary>
    /// A null tool yields null; otherwise getProxy supplies the proxy.
    /// </summary>
    internal static void ExternalDataManagerToolToProxy(Autodesk.Revit.UI.ExternalDataManagerTool pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Same-name overload call distinguished only by the list tag. Dropping the tag would make this
    /// method call itself endlessly.
    /// </summary>
    internal static void ExternalDataManagerCommandIdListToProxy(System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerCommandId> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy> pProxyObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataManagerCommandIdListToProxy(pPublicObj, ref pProxyObj, tag);
    }
    
    /// <summary>
    /// Like ExternalDataManagerCommandIdListToProxy in reverse: the tag steers the call to the
    /// three-argument overload of the same name, not back into this method.
    /// </summary>
    internal static void ExternalDataManagerCommandIdListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerCommandId> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataManagerCommandIdListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Proxy-side elements are typed as the IExternalDataManagerServerBase interface and public
    /// ones as IExternalDataManagerServer. The conversion of each is left to the tagged overload.
    /// </summary>
    internal static void ExternalDataManagerServerListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.IExternalDataManagerServerBase> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.IExternalDataManagerServer> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataManagerServerListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// List of link-server interfaces, converted by the tagged ManageLinkServerListFromProxy
    /// overload.
    /// </summary>
    internal static void ManageLinkServerListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.IManageLinkServerBaseBase> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.IManageLinkServerBase> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ManageLinkServerListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Command list conversion goes through the tagged overload of the same name.
    /// </summary>
    internal static void ExternalDataManagerCommandListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerCommand> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataManagerCommandListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Even though both sides are IList&lt;long&gt;, the input list is not assigned to pProxyObj
    /// here. The result comes from the tagged overload of the same name.
    /// </summary>
    internal static void LongListToProxy(System.Collections.Generic.IList<long> pPublicObj, ref System.Collections.Generic.IList<long> pProxyObj){
        _api_publictype_tag_ilist tag = default;
        Module1.LongListToProxy(pPublicObj, ref pProxyObj, tag);
    }
    
    /// <summary>
    /// Browser operation enum from proxy, converted by underlying number.
    /// </summary>
    internal static void FabricationPartBrowserOperationFromProxy(Autodesk.Revit.Proxy.UI.Events.FabricationPartBrowserOperationProxy pProxyObj, ref Autodesk.Revit.UI.Events.FabricationPartBrowserOperation pPublicObj){
        pPublicObj = (Autodesk.Revit.UI.Events.FabricationPartBrowserOperation)pProxyObj;
    }
    
    /// <summary>
    /// The set tag has its own type, distinct from the list and dictionary tags. This lets
    /// overloads be told apart by container kind, and here it avoids self-recursion into this
    /// same-name method.
    /// </summary>
    internal static void ElementIdSetFromProxy(System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj, ref System.Collections.Generic.ISet<Autodesk.Revit.DB.ElementId> pPublicObj){
        _api_publictype_tag_iset tag = default;
        Module1.ElementIdSetFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Keys change from ElementIdProxy to ElementId, while the int values keep their type. The
    /// actual mapping is done by the tagged overload.
    /// </summary>
    internal static void ElementIdIntMapFromProxy(System.Collections.Generic.IDictionary<Autodesk.Revit.Proxy.DB.ElementIdProxy, int> pProxyObj, ref System.Collections.Generic.IDictionary<Autodesk.Revit.DB.ElementId, int> pPublicObj){
        _api_publictype_tag_idictionary tag = default;
        Module1.ElementIdIntMapFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Both sides are ISet&lt;int&gt;, yet the result is still produced by the tagged overload
    /// rather than by passing the set through.
    /// </summary>
    internal static void IntSetFromProxy(System.Collections.Generic.ISet<int> pProxyObj, ref System.Collections.Generic.ISet<int> pPublicObj){
        _api_publictype_tag_iset tag = default;
        Module1.IntSetFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// A dictionary whose values are themselves sets. Both the keys and every id inside the value
    /// sets are typed as proxies on input and as public ids on output.
    /// </summary>
    internal static void ElementIdSetMapFromProxy(System.Collections.Generic.IDictionary<Autodesk.Revit.Proxy.DB.ElementIdProxy, System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.ElementIdProxy>> pProxyObj, ref System.Collections.Generic.IDictionary<Autodesk.Revit.DB.ElementId, System.Collections.Generic.ISet<Autodesk.Revit.DB.ElementId>> pPublicObj){
        _api_publictype_tag_idictionary tag = default;
        Module1.ElementIdSetMapFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Forwards to FabricationPartSizeSetMapFromProxy, whose name differs from this method's. The
    /// tag still picks the three-argument overload.
    /// </summary>
    internal static void FabricationPartSizeMapSetMapFromProxy(System.Collections.Generic.IDictionary<Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy, System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy>> pProxyObj, ref System.Collections.Generic.IDictionary<Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap, System.Collections.Generic.ISet<Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap>> pPublicObj){
        _api_publictype_tag_idictionary tag = default;
        Module1.FabricationPartSizeSetMapFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Connector domain type is mapped by numeric enum cast, with no validation.
    /// </summary>
    internal static void ConnectorDomainTypeFromProxy(Autodesk.Revit.Proxy.DB.ConnectorDomainTypeProxy pProxyObj, ref Autodesk.Revit.DB.ConnectorDomainType pPublicObj){
        pPublicObj = (Autodesk.Revit.DB.ConnectorDomainType)pProxyObj;
    }
    
    /// <summary>
    /// Set of connector profile types, presumably an enum given the numeric casts used elsewhere.
    /// The conversion is left entirely to the tagged overload.
    /// </summary>
    internal static void ConnectorProfileTypeSetFromProxy(System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.ConnectorProfileTypeProxy> pProxyObj, ref System.Collections.Generic.ISet<Autodesk.Revit.DB.ConnectorProfileType> pPublicObj){
        _api_publictype_tag_iset tag = default;
        Module1.ConnectorProfileTypeSetFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Forwards a set of size maps to FabricationPartSizeSetFromProxy, selected by the set tag.
    /// </summary>
    internal static void FabricationPartSizeMapSetFromProxy(System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy> pProxyObj, ref System.Collections.Generic.ISet<Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap> pPublicObj){
        _api_publictype_tag_iset tag = default;
        Module1.FabricationPartSizeSetFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Null guard, then an `as` cast. A getProxy result that is not a ViewProxy becomes null rather
    /// than throwing.
    /// </summary>
    internal static void ViewToProxy(Autodesk.Revit.DB.View pPublicObj, ref Autodesk.Revit.Proxy.DB.ViewProxy pProxyObj){
        if ((pPublicObj is null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ViewProxy;
    }
    
    /// <summary>
    /// ModelPath is built from its proxy by ToPublicModelPath.
    /// </summary>
    internal static void ModelPathFromProxy(Autodesk.Revit.Proxy.DB.ModelPathProxy pProxyObj, ref Autodesk.Revit.DB.ModelPath pPublicObj){
        Module1.ToPublicModelPath(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// A null point yields a null proxy; otherwise the point's own getProxy result is assigned
    /// directly.
    /// </summary>
    internal static void XYZToProxy(Autodesk.Revit.DB.XYZ pPublicObj, ref Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj){
        if ((pPublicObj is null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Point conversion to the public XYZ is left to ToPublicXYZ.
    /// </summary>
    internal static void XYZFromProxy(Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj, ref Autodesk.Revit.DB.XYZ pPublicObj){
        Module1.ToPublicXYZ(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// The public manager is obtained from ToPublicFormaUIMLManager.
    /// </summary>
    internal static void FormaUIMLManagerFromProxy(Autodesk.Revit.Proxy.UI.FormaUIMLManagerProxy pProxyObj, ref Autodesk.Revit.UI.FormaUIMLManager pPublicObj){
        Module1.ToPublicFormaUIMLManager(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// A proxy callback interface becomes a public callback interface via
    /// ConvertFormaUIMLCallbackToPublic, with no null check here.
    /// </summary>
    internal static void FormaUIMLCallbackFromProxy(Autodesk.Revit.Proxy.UI.IFormaUIMLCallbackBase pProxyObj, ref Autodesk.Revit.UI.IFormaUIMLCallback pPublicObj){
        Module1.ConvertFormaUIMLCallbackToPublic(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Reverse of FormaUIMLCallbackFromProxy, delegated to ConvertFormaUIMLCallbackToProxy.
    /// </summary>
    internal static void FormaUIMLCallbackToProxy(Autodesk.Revit.UI.IFormaUIMLCallback pPublicObj, ref Autodesk.Revit.Proxy.UI.IFormaUIMLCallbackBase pProxyObj){
        Module1.ConvertFormaUIMLCallbackToProxy(pPublicObj, ref pProxyObj);
    }
    
    /// <summary>
    /// Notification manager conversion is handled by ToPublicFormaNotificationManager.
    /// </summary>
    internal static void FormaNotificationManagerFromProxy(Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy pProxyObj, ref Autodesk.Revit.UI.FormaNotificationManager pPublicObj){
        Module1.ToPublicFormaNotificationManager(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Converts the callback interface from proxy to public via the matching Convert method.
    /// </summary>
    internal static void FormaNotificationManagerCallbackFromProxy(Autodesk.Revit.Proxy.UI.IFormaNotificationManagerCallbackBase pProxyObj, ref Autodesk.Revit.UI.IFormaNotificationManagerCallback pPublicObj){
        Module1.ConvertFormaNotificationManagerCallbackToPublic(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Converts the public notification callback to its proxy base interface via
    /// ConvertFormaNotificationManagerCallbackToProxy.
    /// </summary>
    internal static void FormaNotificationManagerCallbackToProxy(Autodesk.Revit.UI.IFormaNotificationManagerCallback pPublicObj, ref Autodesk.Revit.Proxy.UI.IFormaNotificationManagerCallbackBase pProxyObj){
        Module1.ConvertFormaNotificationManagerCallbackToProxy(pPublicObj, ref pProxyObj);
    }
    
    /// <summary>
    /// Notification icon is mapped by underlying number, so both enums must agree on their
    /// numbering.
    /// </summary>
    internal static void FormaNotificationIconToProxy(Autodesk.Revit.UI.FormaNotificationIcon pPublicObj, ref Autodesk.Revit.Proxy.UI.FormaNotificationIconProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.UI.FormaNotificationIconProxy)pPublicObj;
    }
    
    /// <summary>
    /// Notification duration is mapped the same numeric way, with no range check.
    /// </summary>
    internal static void FormaNotificationDurationToProxy(Autodesk.Revit.UI.FormaNotificationDuration pPublicObj, ref Autodesk.Revit.Proxy.UI.FormaNotificationDurationProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.UI.FormaNotificationDurationProxy)pPublicObj;
    }
    
    /// <summary>
    /// A null scenario object gives null; otherwise its getProxy result is used.
    /// </summary>
    internal static void SyncWithScenarioDataToProxy(Autodesk.Revit.UI.SyncWithScenarioData pPublicObj, ref Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Null guard with `is null`, then the element's proxy is assigned without a cast.
    /// </summary>
    internal static void ElementToProxy(Autodesk.Revit.DB.Element pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementProxy pProxyObj){
        if ((pPublicObj is null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Geometry is handed to ToPublicGeometryElement, which fills the caller's variable.
    /// </summary>
    internal static void GeometryElementFromProxy(Autodesk.Revit.Proxy.DB.GeometryElementProxy pProxyObj, ref Autodesk.Revit.DB.GeometryElement pPublicObj){
        Module1.ToPublicGeometryElement(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Reverse of ContextMenuToProxy, delegated to ToPublicContextMenu.
    /// </summary>
    internal static void ContextMenuFromProxy(Autodesk.Revit.Proxy.UI.ContextMenuProxy pProxyObj, ref Autodesk.Revit.UI.ContextMenu pPublicObj){
        Module1.ToPublicContextMenu(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Interface conversion for custom field properties, delegated without any null check here.
    /// </summary>
    internal static void CustomFieldPropertiesToProxy(Autodesk.Revit.DB.ICustomFieldProperties pPublicObj, ref Autodesk.Revit.Proxy.DB.ICustomFieldPropertiesBase pProxyObj){
        Module1.ConvertCustomFieldPropertiesToProxy(pPublicObj, ref pProxyObj);
    }
    
    /// <summary>
    /// A null field yields null; otherwise the field's own proxy from getProxy is used.
    /// </summary>
    internal static void ScheduleFieldToProxy(Autodesk.Revit.DB.ScheduleField pPublicObj, ref Autodesk.Revit.Proxy.DB.ScheduleFieldProxy pProxyObj){
        if ((pPublicObj is null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Reverse of CustomFieldPropertiesToProxy via ConvertCustomFieldPropertiesToPublic.
    /// </summary>
    internal static void CustomFieldPropertiesFromProxy(Autodesk.Revit.Proxy.DB.ICustomFieldPropertiesBase pProxyObj, ref Autodesk.Revit.DB.ICustomFieldProperties pPublicObj){
        Module1.ConvertCustomFieldPropertiesToPublic(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Guid is a struct, so the assignment copies all of its bytes by value. Later changes to
    /// either variable cannot affect the other.
    /// </summary>
    internal static void GuidToProxy(System.Guid pPublicObj, ref System.Guid pProxyObj){
        System.Guid value = pPublicObj;
        pProxyObj = value;
    }
    
    /// <summary>
    /// Schedule field conversion is left to ToPublicScheduleField.
    /// </summary>
    internal static void ScheduleFieldFromProxy(Autodesk.Revit.Proxy.DB.ScheduleFieldProxy pProxyObj, ref Autodesk.Revit.DB.ScheduleField pPublicObj){
        Module1.ToPublicScheduleField(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Null guard, then the pressure-drop UI data's getProxy result is assigned directly.
    /// </summary>
    internal static void DuctFittingPressureDropUIDataToProxy(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// The public duct pressure-drop UI data is produced by ToPublicDuctFittingPressureDropUIData.
    /// </summary>
    internal static void DuctFittingPressureDropUIDataFromProxy(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj){
        Module1.ToPublicDuctFittingPressureDropUIData(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// A null electrical load combination UI data gives a null proxy; otherwise getProxy supplies
    /// it.
    /// </summary>
    internal static void ElectricalLoadCombinationUIDataToProxy(Autodesk.Revit.UI.Electrical.ElectricalAnalyticalLoadCombinationUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Electrical.ElectricalAnalyticalLoadCombinationUIDataProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Reverse conversion via ConvertToPublicElectricalAnalyticalLoadCombinationUIData.
    /// </summary>
    internal static void ElectricalLoadCombinationUIDataFromProxy(Autodesk.Revit.Proxy.UI.Electrical.ElectricalAnalyticalLoadCombinationUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Electrical.ElectricalAnalyticalLoadCombinationUIData pPublicObj){
        Module1.ConvertToPublicElectricalAnalyticalLoadCombinationUIData(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Same null-guard-then-getProxy shape for extended properties link UI data.
    /// </summary>
    internal static void ExtendedPropertiesLinkUIDataToProxy(Autodesk.Revit.UI.ExtendedPropertiesLinkUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.ExtendedPropertiesLinkUIDataProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Reverse conversion via ConvertToPublicExtendedPropertiesLinkUIData.
    /// </summary>
    internal static void ExtendedPropertiesLinkUIDataFromProxy(Autodesk.Revit.Proxy.UI.ExtendedPropertiesLinkUIDataProxy pProxyObj, ref Autodesk.Revit.UI.ExtendedPropertiesLinkUIData pPublicObj){
        Module1.ConvertToPublicExtendedPropertiesLinkUIData(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Forwards to ExternalDataItemListFromProxy, a differently named method. The list tag selects
    /// its overload.
    /// </summary>
    internal static void ExternalDataManagerDataItemListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerDataItem> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataItemListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Data item id list to proxy, done by ExternalDataItemIdListToProxy through the tag.
    /// </summary>
    internal static void ExternalDataManagerDataItemIdListToProxy(System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerDataItemId> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy> pProxyObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataItemIdListToProxy(pPublicObj, ref pProxyObj, tag);
    }
    
    /// <summary>
    /// Tool list from proxy, done by ExternalDataToolListFromProxy.
    /// </summary>
    internal static void ExternalDataManagerToolListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerTool> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataToolListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Data item list to proxy, done by ExternalDataItemListToProxy.
    /// </summary>
    internal static void ExternalDataManagerDataItemListToProxy(System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerDataItem> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy> pProxyObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataItemListToProxy(pPublicObj, ref pProxyObj, tag);
    }
    
    /// <summary>
    /// Data item id list from proxy, done by ExternalDataItemIdListFromProxy.
    /// </summary>
    internal static void ExternalDataManagerDataItemIdListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerDataItemId> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataItemIdListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Tool list to proxy, done by ExternalDataToolListToProxy.
    /// </summary>
    internal static void ExternalDataManagerToolListToProxy(System.Collections.Generic.IList<Autodesk.Revit.UI.ExternalDataManagerTool> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy> pProxyObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalDataToolListToProxy(pPublicObj, ref pProxyObj, tag);
    }
    
    /// <summary>
    /// Same-name call that depends on the tag to reach the three-argument overload instead of
    /// recursing into itself.
    /// </summary>
    internal static void ExternalResourceLoadDataListToProxy(System.Collections.Generic.IList<Autodesk.Revit.DB.ExternalResourceLoadData> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> pProxyObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalResourceLoadDataListToProxy(pPublicObj, ref pProxyObj, tag);
    }
    
    /// <summary>
    /// Browse result type is mapped by numeric cast, with no check that the value is named.
    /// </summary>
    internal static void ExternalResourceUIBrowseResultTypeToProxy(Autodesk.Revit.DB.ExternalResourceUIBrowseResultType pPublicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy pProxyObj){
        pProxyObj = (Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy)pPublicObj;
    }
    
    /// <summary>
    /// Like ExternalResourceLoadDataListToProxy in reverse, relying on the tag to avoid calling
    /// itself.
    /// </summary>
    internal static void ExternalResourceLoadDataListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.DB.ExternalResourceLoadData> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ExternalResourceLoadDataListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// The inverse numeric cast of ExternalResourceUIBrowseResultTypeToProxy.
    /// </summary>
    internal static void ExternalResourceUIBrowseResultTypeFromProxy(Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy pProxyObj, ref Autodesk.Revit.DB.ExternalResourceUIBrowseResultType pPublicObj){
        pPublicObj = (Autodesk.Revit.DB.ExternalResourceUIBrowseResultType)pProxyObj;
    }
    
    /// <summary>
    /// Same-name overload selected by the list tag, converting each proxy id's type to ElementId.
    /// </summary>
    internal static void ElementIdListFromProxy(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.DB.ElementId> pPublicObj){
        _api_publictype_tag_ilist tag = default;
        Module1.ElementIdListFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Both sides are IDictionary&lt;string, int&gt;, yet the result comes from
    /// StringIntDictionaryFromProxy rather than reusing the input reference.
    /// </summary>
    internal static void StringIntMapFromProxy(System.Collections.Generic.IDictionary<string, int> pProxyObj, ref System.Collections.Generic.IDictionary<string, int> pPublicObj){
        _api_publictype_tag_idictionary tag = default;
        Module1.StringIntDictionaryFromProxy(pProxyObj, ref pPublicObj, tag);
    }
    
    /// <summary>
    /// Scenario data conversion is delegated to ConvertToPublicSyncWithScenarioData.
    /// </summary>
    internal static void SyncWithScenarioDataFromProxy(Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy pProxyObj, ref Autodesk.Revit.UI.SyncWithScenarioData pPublicObj){
        Module1.ConvertToPublicSyncWithScenarioData(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Mirror of StringIntMapFromProxy, using StringIntDictionaryToProxy with the dictionary tag.
    /// </summary>
    internal static void StringIntMapToProxy(System.Collections.Generic.IDictionary<string, int> pPublicObj, ref System.Collections.Generic.IDictionary<string, int> pProxyObj){
        _api_publictype_tag_idictionary tag = default;
        Module1.StringIntDictionaryToProxy(pPublicObj, ref pProxyObj, tag);
    }
    
    /// <summary>
    /// A null IFC UI data gives a null proxy; otherwise its getProxy result is assigned.
    /// </summary>
    internal static void IFCExternalServiceUIDataToProxy(Autodesk.Revit.UI.IFCExternalServiceUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.IFCExternalServiceUIDataProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Reverse conversion via ConvertToPublicIFCExternalServiceUIData.
    /// </summary>
    internal static void IFCExternalServiceUIDataFromProxy(Autodesk.Revit.Proxy.UI.IFCExternalServiceUIDataProxy pProxyObj, ref Autodesk.Revit.UI.IFCExternalServiceUIData pPublicObj){
        Module1.ConvertToPublicIFCExternalServiceUIData(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Null guard, then the macro manager UI data's own proxy.
    /// </summary>
    internal static void MacroManagerUIDataToProxy(Autodesk.Revit.UI.MacroManagerUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.MacroManagerUIDataProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Reverse conversion via ConvertToPublicMacroManagerUIData.
    /// </summary>
    internal static void MacroManagerUIDataFromProxy(Autodesk.Revit.Proxy.UI.MacroManagerUIDataProxy pProxyObj, ref Autodesk.Revit.UI.MacroManagerUIData pPublicObj){
        Module1.ConvertToPublicMacroManagerUIData(pProxyObj, ref pPublicObj);
    }
    
    /// <summary>
    /// Same null-guard-then-getProxy shape for pipe fitting pressure-drop UI data.
    /// </summary>
    internal static void PipeFittingPressureDropUIDataToProxy(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj){
        if ((pPublicObj == null)) {
            pProxyObj = null;
            return;
        }
        pProxyObj = pPublicObj.getProxy();
    }
    
    /// <summary>
    /// Reverse conversion via ConvertToPublicPipeFittingAndAccessoryPressureDropUIData, which
    /// writes into the caller's variable.
    /// </summary>
    internal static void PipeFittingPressureDropUIDataFromProxy(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj){
        Module1.ConvertToPublicPipeFittingAndAccessoryPressureDropUIData(pProxyObj, ref pPublicObj);
    }
}
