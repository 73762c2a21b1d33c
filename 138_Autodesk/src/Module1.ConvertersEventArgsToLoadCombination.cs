/*
 * Converts objects between Revit's public API types and their proxy counterparts, one direction
 * per method, and writes the result through a ref parameter. Public-to-proxy methods call getProxy
 * on the public object. Proxy-to-public methods ask PublicAPIRuntimeMap for a creator delegate
 * that builds the public object. Enums are cast by number, and lists, dictionaries and sets are
 * rebuilt item by item with the same per-item rules. Event-argument, interface and some other
 * conversions forward to helper methods and add no logic of their own. Null input gives null
 * output wherever a method checks for it, and no method reads its tag parameter.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Electrical;

using Autodesk.Revit.Proxy;

using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.DB.Mechanical;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Fabrication;
using Autodesk.Revit.Proxy.UI;



internal partial class Module1 {

/// <summary>
/// Forwards both arguments unchanged to psh and does not pass on the tag. No null check is made
/// here, so a null proxy reaches psh as it is.
/// </summary>
internal static void ConvertSelectionChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.SelectionChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.SelectionChangedEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
psh(pProxyObj, ref pPublicObj);
}


/// <summary>
/// The same forwarding pattern as the method above, to psi. The other event-argument converters
/// down to ManagedCallEventArgs each forward the same way to their own helper.
/// </summary>
internal static void ConvertThemeChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.ThemeChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ThemeChangedEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
psi(pProxyObj, ref pPublicObj);
}


internal static void ConvertUserInterfaceOptionsChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.UserInterfaceOptionsChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.UserInterfaceOptionsChangedEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
psj(pProxyObj, ref pPublicObj);
}


internal static void ConvertRecentPinStatusChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.RecentPinStatusChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.RecentPinStatusChangedEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
psk(pProxyObj, ref pPublicObj);
}


internal static void ConvertProjectVisibilityOptionsChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.ProjectVisibilityOptionsChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ProjectVisibilityOptionsChangedEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
psl(pProxyObj, ref pPublicObj);
}


internal static void ConvertMacroUpdatedEventArgs(Autodesk.Revit.Proxy.UI.Events.MacroUpdatedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.MacroUpdatedEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
psm(pProxyObj, ref pPublicObj);
}


internal static void ConvertOptimizeAnnotationsEditModeEnteredEventArgs(Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeEnteredEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
psn(pProxyObj, ref pPublicObj);
}


internal static void ConvertOptimizeAnnotationsEditModeExitedEventArgs(Autodesk.Revit.Proxy.UI.Events.OptimizeAnnotationsEditModeExitedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.OptimizeAnnotationsEditModeExitedEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
pso(pProxyObj, ref pPublicObj);
}


/// <summary>
/// Forwards to psp like the converters above. The result is whatever psp writes into pPublicObj.
/// </summary>
internal static void ConvertManagedCallEventArgs(Autodesk.Revit.Proxy.UI.Events.ManagedCallEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ManagedCallEventArgs pPublicObj, _api_publictype_tag_commontype tag) {
psp(pProxyObj, ref pPublicObj);
}


/// <summary>
/// A null public symbol gives a null proxy. Otherwise the result is getProxy narrowed with as, so a
/// proxy object of another type also yields null instead of throwing.
/// </summary>
internal static void ToProxyFamilySymbol(Autodesk.Revit.DB.FamilySymbol pPublicObj, ref Autodesk.Revit.Proxy.DB.FamilySymbolProxy pProxyObj, _api_publictype_tag_commontype tag) {
if (pPublicObj == null)
{
pProxyObj = null;
}
else
{
pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.FamilySymbolProxy;
}
}


/// <summary>
/// Each item reaches the list cast by number from the proxy type to
/// SketchGalleryOptions. The capacity is preset to proxyList.Count, and the item order is kept. An
/// empty input gives an empty list, not null.
/// </summary>
internal static void ConvertSketchGalleryOptionsList(IList<Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy> proxyList, ref IList<Autodesk.Revit.UI.SketchGalleryOptions> publicList, _api_publictype_tag_ilist tag) {
// A null list stays null rather than becoming empty, so the caller can tell a missing list from an
// empty one.
if (proxyList == null)
{
publicList = null;
}
else
{
publicList = new System.Collections.Generic.List<Autodesk.Revit.UI.SketchGalleryOptions>(proxyList.Count);
foreach (var proxyItem in proxyList)
{
Autodesk.Revit.UI.SketchGalleryOptions publicItem = Autodesk.Revit.UI.SketchGalleryOptions.SGO_Default;
publicItem = (Autodesk.Revit.UI.SketchGalleryOptions)proxyItem;
publicList.Add((Autodesk.Revit.UI.SketchGalleryOptions)proxyItem);
}
}
}


/// <summary>
/// The same narrowing conversion as ToProxyFamilySymbol, here to ElementTypeProxy. A getProxy
/// result of any other type gives null.
/// </summary>
internal static void ToProxyElementType(Autodesk.Revit.DB.ElementType pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementTypeProxy pProxyObj, _api_publictype_tag_commontype tag) {
if (pPublicObj == null)
{
pProxyObj = null;
}
else
{
pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ElementTypeProxy;
}
}


/// <summary>
/// A plain public-to-proxy conversion. getProxy's result is assigned without a cast, so it must
/// already be assignable to UISaveAsOptionsProxy.
/// </summary>
internal static void ToProxyUISaveAsOptions(Autodesk.Revit.UI.UISaveAsOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy pProxyObj, _api_publictype_tag_commontype tag) {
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
/// Works like ConvertSketchGalleryOptionsList: null stays null, capacity is preset and order is
/// kept. Each item is cast by number with no range check, so a proxy item with numeric value 3
/// becomes public value 3 whether or not that value has a name.
/// </summary>
internal static void ConvertFaceBasedPlacementTypeList(IList<Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy> proxyList, ref IList<Autodesk.Revit.UI.FaceBasedPlacementType> publicList, _api_publictype_tag_ilist tag) {
if (proxyList == null)
{
publicList = null;
}
else
{
publicList = new System.Collections.Generic.List<Autodesk.Revit.UI.FaceBasedPlacementType>(proxyList.Count);
foreach (var proxyItem in proxyList)
{
Autodesk.Revit.UI.FaceBasedPlacementType publicItem = Autodesk.Revit.UI.FaceBasedPlacementType.Default;
publicItem = (Autodesk.Revit.UI.FaceBasedPlacementType)proxyItem;
publicList.Add((Autodesk.Revit.UI.FaceBasedPlacementType)proxyItem);
}
}
}


/// <summary>
/// Null gives null. Otherwise getProxy's result is stored directly, with no narrowing cast.
/// </summary>
internal static void ToProxyFabricationServiceButton(Autodesk.Revit.DB.FabricationServiceButton pPublicObj, ref Autodesk.Revit.Proxy.DB.FabricationServiceButtonProxy pProxyObj, _api_publictype_tag_commontype tag) {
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
/// The same direct getProxy conversion as the method above, for fabrication item files.
/// </summary>
internal static void ToProxyFabricationItemFile(Autodesk.Revit.DB.FabricationItemFile pPublicObj, ref Autodesk.Revit.Proxy.DB.FabricationItemFileProxy pProxyObj, _api_publictype_tag_commontype tag) {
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
/// The public enum is cast by number to its proxy type. No range check is made here.
/// </summary>
internal static void ToProxyFabricationReportType(Autodesk.Revit.FabricationReportType publicObj, ref Autodesk.Revit.Proxy.FabricationReportTypeProxy proxyObj, _api_publictype_tag_enum tag) {
proxyObj = (Autodesk.Revit.Proxy.FabricationReportTypeProxy)publicObj;
}


/// <summary>
/// Same cast by number as ToProxyFabricationReportType; no range check is made.
/// </summary>
internal static void ToProxyFabricationExportType(Autodesk.Revit.FabricationExportType publicObj, ref Autodesk.Revit.Proxy.FabricationExportTypeProxy proxyObj, _api_publictype_tag_enum tag) {
proxyObj = (Autodesk.Revit.Proxy.FabricationExportTypeProxy)publicObj;
}


/// <summary>
/// Copies every key and value pair into a new Dictionary that uses the default ordinal string
/// comparer. Any comparer the source dictionary uses is not carried over. A null source gives null.
/// </summary>
internal static void ConvertStringDictionary(IDictionary<string, string> proxyDictionary, ref IDictionary<string, string> publicDictionary, _api_publictype_tag_idictionary tag) {
if (proxyDictionary == null)
{
publicDictionary = null;
}
else
{
publicDictionary = new Dictionary<string, string>(proxyDictionary.Count);
foreach (var proxyItem in proxyDictionary)
{
string publicKey, publicValue = default(string);
publicKey = proxyItem.Key;
publicValue = proxyItem.Value;
// Add throws ArgumentException if the key is already present. The source's keys are unique under
// its own comparer, but the target checks them under the default one.
publicDictionary.Add(publicKey, publicValue);
}
}
}


/// <summary>
/// Null gives null. Otherwise the proxy comes straight from getProxy.
/// </summary>
internal static void ToProxyFormatOptions(Autodesk.Revit.DB.FormatOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.FormatOptionsProxy pProxyObj, _api_publictype_tag_commontype tag) {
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
/// Builds a new dictionary sized to the source's count. Each key and each value is converted on its
/// own, and a null becomes a null proxy.
/// </summary>
internal static void ToProxyElementIdDictionary(IDictionary<Autodesk.Revit.DB.ElementId, Autodesk.Revit.DB.ElementId> publicDictionary, ref IDictionary<Autodesk.Revit.Proxy.DB.ElementIdProxy, Autodesk.Revit.Proxy.DB.ElementIdProxy> proxyDictionary, _api_publictype_tag_idictionary tag) {
if (publicDictionary == null)
{
proxyDictionary = null;
}
else
{
proxyDictionary = new Dictionary<Autodesk.Revit.Proxy.DB.ElementIdProxy, Autodesk.Revit.Proxy.DB.ElementIdProxy>(publicDictionary.Count);
foreach (var publicItem in publicDictionary)
{
Autodesk.Revit.Proxy.DB.ElementIdProxy proxyKey, proxyValue = default(Autodesk.Revit.Proxy.DB.ElementIdProxy);
// A null public key becomes a null proxy key. Dictionary.Add throws ArgumentNullException when
// that key is added below.
if (publicItem.Key == null)
{
proxyKey = null;
}
else
{
proxyKey = publicItem.Key.getProxy();
}
if (publicItem.Value == null)
{
proxyValue = null;
}
else
{
proxyValue = publicItem.Value.getProxy();
}
// Throws ArgumentException if two different public keys produce proxy keys that compare equal in
// the new dictionary.
proxyDictionary.Add(proxyKey, proxyValue);
}
}
}


/// <summary>
/// Rebuilds the set as a HashSet with no preset capacity. Null items pass through as a single null
/// entry.
/// </summary>
internal static void ToProxyFabricationPartSizeMapSet(ISet<Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap> publicSet, ref ISet<Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy> proxySet, _api_publictype_tag_iset tag) {
if (publicSet == null)
{
proxySet = null;
}
else
{
proxySet = new HashSet<Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy>();
foreach (var publicItem in publicSet)
{
Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy proxyItem = null;
if (publicItem == null)
{
proxyItem = null;
}
else
{
proxyItem = publicItem.getProxy();
}
// HashSet.Add returns false and does not throw on a duplicate. Public items whose proxies compare
// equal collapse into one entry, so a source of 3 items can yield 2.
proxySet.Add(proxyItem);
}
}
}


/// <summary>
/// Same cast by number; no range check is made.
/// </summary>
internal static void ToProxyConnectorProfileType(Autodesk.Revit.DB.ConnectorProfileType publicObj, ref Autodesk.Revit.Proxy.DB.ConnectorProfileTypeProxy proxyObj, _api_publictype_tag_enum tag) {
proxyObj = (Autodesk.Revit.Proxy.DB.ConnectorProfileTypeProxy)publicObj;
}


/// <summary>
/// Copies the value as it is, with no unit conversion or rounding.
/// </summary>
internal static void ToProxyDouble(double publicObj, ref double proxyObj, _api_publictype_tag_implicit tag) {
proxyObj = publicObj;
}


/// <summary>
/// Null gives null. Otherwise PublicAPIRuntimeMap supplies a creator delegate for this proxy, and
/// that delegate builds the public Color.
/// </summary>
internal static void ToPublicColor(Autodesk.Revit.Proxy.DB.ColorProxy pProxyObj, ref Autodesk.Revit.DB.Color pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
// If no creator is registered, pPublicObj is not assigned here. Because it is a ref parameter, it
// keeps whatever value the caller passed in, which is not necessarily null.
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
// If the creator returns an object that is not a Color, the as cast stores null.
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.Color;
}
}
}


/// <summary>
/// The reverse of ToPublicColor. getProxy's result is narrowed to ColorProxy with as, so an object
/// of another type gives null.
/// </summary>
internal static void ToProxyColor(Autodesk.Revit.DB.Color pPublicObj, ref Autodesk.Revit.Proxy.DB.ColorProxy pProxyObj) {
if (pPublicObj == null)
{
pProxyObj = null;
}
else
{
pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ColorProxy;
}
}


/// <summary>
/// Null gives null. Otherwise the menu's proxy comes from getProxy without a cast.
/// </summary>
internal static void ToProxyContextMenu(Autodesk.Revit.UI.ContextMenu pPublicObj, ref Autodesk.Revit.Proxy.UI.ContextMenuProxy pProxyObj) {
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
/// The same direct getProxy conversion, for a single menu item.
/// </summary>
internal static void ToProxyMenuItem(Autodesk.Revit.UI.MenuItem pPublicObj, ref Autodesk.Revit.Proxy.UI.MenuItemProxy pProxyObj) {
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
/// Uses the creator lookup described for ToPublicColor. With no registered creator, the caller's
/// incoming value is left in place.
/// </summary>
internal static void ToPublicContextMenuManager(Autodesk.Revit.Proxy.UI.ContextMenuManagerProxy pProxyObj, ref Autodesk.Revit.UI.ContextMenuManager pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.ContextMenuManager;
}
}
}


/// <summary>
/// Null gives null. Otherwise the document's proxy comes from getProxy.
/// </summary>
internal static void ToProxyDocument(Autodesk.Revit.DB.Document pPublicObj, ref Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj) {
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
/// The creator-based conversion for DockablePaneId, with the same no-creator and wrong-type
/// outcomes as ToPublicColor.
/// </summary>
internal static void ToPublicDockablePaneId(Autodesk.Revit.Proxy.UI.DockablePaneIdProxy pProxyObj, ref Autodesk.Revit.UI.DockablePaneId pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.DockablePaneId;
}
}
}


/// <summary>
/// Proxy-to-public half of the Rectangle pair. It builds the result through the registered creator.
/// </summary>
internal static void ToPublicRectangle(Autodesk.Revit.Proxy.DB.RectangleProxy pProxyObj, ref Autodesk.Revit.DB.Rectangle pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.Rectangle;
}
}
}


/// <summary>
/// Public-to-proxy half of the Rectangle pair. It takes the proxy from getProxy without a cast.
/// </summary>
internal static void ToProxyRectangle(Autodesk.Revit.DB.Rectangle pPublicObj, ref Autodesk.Revit.Proxy.DB.RectangleProxy pProxyObj) {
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
/// Null gives null. Otherwise the pane's proxy comes from getProxy.
/// </summary>
internal static void ToProxyDockablePane(Autodesk.Revit.UI.DockablePane pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneProxy pProxyObj) {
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
/// The creator-based conversion for DoubleClickOptions. A missing creator leaves pPublicObj
/// unchanged.
/// </summary>
internal static void ToPublicDoubleClickOptions(Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy pProxyObj, ref Autodesk.Revit.UI.DoubleClickOptions pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.DoubleClickOptions;
}
}
}


/// <summary>
/// Builds the public Entity through the registered creator. The result is null if the creator
/// returns another type.
/// </summary>
internal static void ToPublicExtensibleStorageEntity(Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, ref Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.ExtensibleStorage.Entity;
}
}
}


/// <summary>
/// The reverse of ToPublicExtensibleStorageEntity. It takes the Entity's proxy from getProxy.
/// </summary>
internal static void ToProxyExtensibleStorageEntity(Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, ref Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj) {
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
/// The creator-based conversion for duct fitting data. A missing creator leaves pPublicObj
/// unchanged.
/// </summary>
internal static void ToPublicDuctFittingAndAccessoryData(Autodesk.Revit.Proxy.DB.Mechanical.DuctFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData;
}
}
}


/// <summary>
/// The creator-based conversion for Units, with the same outcomes as ToPublicColor.
/// </summary>
internal static void ToPublicUnits(Autodesk.Revit.Proxy.DB.UnitsProxy pProxyObj, ref Autodesk.Revit.DB.Units pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.Units;
}
}
}


/// <summary>
/// Forwards to psw without the tag and adds no null check of its own.
/// </summary>
internal static void ToPublicDuctFittingPressureDropUIDataItem(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem pPublicObj, _api_publictype_tag_commontype tag) {
psw(pProxyObj, ref pPublicObj);
}


/// <summary>
/// Null gives null. Otherwise getProxy supplies the command's proxy.
/// </summary>
internal static void ToProxyExternalDataManagerCommand(Autodesk.Revit.UI.ExternalDataManagerCommand pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandProxy pProxyObj) {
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
/// The same direct getProxy conversion, for data items.
/// </summary>
internal static void ToProxyExternalDataManagerDataItem(Autodesk.Revit.UI.ExternalDataManagerDataItem pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemProxy pProxyObj) {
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
/// The public-to-proxy half of the data item id pair, without a narrowing cast.
/// </summary>
internal static void ToProxyExternalDataManagerDataItemId(Autodesk.Revit.UI.ExternalDataManagerDataItemId pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy pProxyObj) {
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
/// The proxy-to-public half of the data item id pair, built through the registered creator.
/// </summary>
internal static void ToPublicExternalDataManagerDataItemId(Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerDataItemId pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.ExternalDataManagerDataItemId;
}
}
}


/// <summary>
/// Null gives null. Otherwise the tool's proxy comes from getProxy.
/// </summary>
internal static void ToProxyExternalDataManagerTool(Autodesk.Revit.UI.ExternalDataManagerTool pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerToolProxy pProxyObj) {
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
/// Forwards to ConvertExternalDataManagerServerToPublic, which decides how the server interface is
/// turned into its public form. The tag is dropped.
/// </summary>
internal static void ToPublicExternalDataManagerServer(Autodesk.Revit.Proxy.UI.IExternalDataManagerServerBase pProxyObj, ref Autodesk.Revit.UI.IExternalDataManagerServer pPublicObj, _api_publictype_tag_interface tag) {
ConvertExternalDataManagerServerToPublic(pProxyObj, ref pPublicObj);
}


/// <summary>
/// Forwards to ConvertManageLinkServerBaseToPublic in the same way.
/// </summary>
internal static void ToPublicManageLinkServer(Autodesk.Revit.Proxy.UI.IManageLinkServerBaseBase pProxyObj, ref Autodesk.Revit.UI.IManageLinkServerBase pPublicObj, _api_publictype_tag_interface tag) {
ConvertManageLinkServerBaseToPublic(pProxyObj, ref pPublicObj);
}


/// <summary>
/// Forwards to psx without the tag.
/// </summary>
internal static void ToPublicExternalDataManagerCommand(Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerCommand pPublicObj, _api_publictype_tag_commontype tag) {
psx(pProxyObj, ref pPublicObj);
}


/// <summary>
/// Builds the public command id through the registered creator. A missing creator leaves the
/// caller's value in place.
/// </summary>
internal static void ToPublicExternalDataManagerCommandId(Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy pProxyObj, ref Autodesk.Revit.UI.ExternalDataManagerCommandId pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.ExternalDataManagerCommandId;
}
}
}


/// <summary>
/// Unlike the data item id conversion, this narrows getProxy's result with as, so a proxy of
/// another type gives null.
/// </summary>
internal static void ToProxyExternalDataManagerCommandId(Autodesk.Revit.UI.ExternalDataManagerCommandId pPublicObj, ref Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy pProxyObj) {
if (pPublicObj == null)
{
pProxyObj = null;
}
else
{
pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.UI.ExternalDataManagerCommandIdProxy;
}
}


/// <summary>
/// Forwards to psy without the tag and adds no null check of its own.
/// </summary>
internal static void ToPublicFabricationPartSizeMap(Autodesk.Revit.Proxy.DB.Fabrication.FabricationPartSizeMapProxy pProxyObj, ref Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap pPublicObj, _api_publictype_tag_commontype tag) {
psy(pProxyObj, ref pPublicObj);
}


/// <summary>
/// Reverse of ToProxyConnectorProfileType, casting the proxy value back to the public enum by number.
/// </summary>
internal static void ToPublicConnectorProfileType(Autodesk.Revit.Proxy.DB.ConnectorProfileTypeProxy proxyObj, ref Autodesk.Revit.DB.ConnectorProfileType publicObj, _api_publictype_tag_enum tag) {
publicObj = (Autodesk.Revit.DB.ConnectorProfileType)proxyObj;
}


/// <summary>
/// Narrows getProxy's result to ViewProxy with as. A result of another type gives null.
/// </summary>
internal static void ToProxyView(Autodesk.Revit.DB.View pPublicObj, ref Autodesk.Revit.Proxy.DB.ViewProxy pProxyObj) {
if (pPublicObj == null)
{
pProxyObj = null;
}
else
{
pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ViewProxy;
}
}


/// <summary>
/// Builds the public ModelPath through the registered creator. It is null if the creator returns
/// another type.
/// </summary>
internal static void ToPublicModelPath(Autodesk.Revit.Proxy.DB.ModelPathProxy pProxyObj, ref Autodesk.Revit.DB.ModelPath pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.ModelPath;
}
}
}


/// <summary>
/// Public-to-proxy half of the XYZ pair. It uses getProxy's result directly.
/// </summary>
internal static void ToProxyXYZ(Autodesk.Revit.DB.XYZ pPublicObj, ref Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj) {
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
/// Proxy-to-public half of the XYZ pair. It builds the point through the registered creator.
/// </summary>
internal static void ToPublicXYZ(Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj, ref Autodesk.Revit.DB.XYZ pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.XYZ;
}
}
}


/// <summary>
/// The creator-based conversion for the Forma UIML manager. A missing creator leaves pPublicObj
/// unchanged.
/// </summary>
internal static void ToPublicFormaUIMLManager(Autodesk.Revit.Proxy.UI.FormaUIMLManagerProxy pProxyObj, ref Autodesk.Revit.UI.FormaUIMLManager pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.FormaUIMLManager;
}
}
}


/// <summary>
/// The same creator-based conversion, for the Forma notification manager.
/// </summary>
internal static void ToPublicFormaNotificationManager(Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy pProxyObj, ref Autodesk.Revit.UI.FormaNotificationManager pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.FormaNotificationManager;
}
}
}


/// <summary>
/// Null gives null. Otherwise the scenario data's proxy comes from getProxy.
/// </summary>
internal static void ToProxySyncWithScenarioData(Autodesk.Revit.UI.SyncWithScenarioData pPublicObj, ref Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy pProxyObj) {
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
/// Unlike ToProxyView and ToProxyFamilySymbol, this stores getProxy's result without narrowing.
/// </summary>
internal static void ToProxyElement(Autodesk.Revit.DB.Element pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementProxy pProxyObj) {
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
/// Builds the public GeometryElement through the registered creator, with the usual null and
/// wrong-type outcomes.
/// </summary>
internal static void ToPublicGeometryElement(Autodesk.Revit.Proxy.DB.GeometryElementProxy pProxyObj, ref Autodesk.Revit.DB.GeometryElement pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.GeometryElement;
}
}
}


/// <summary>
/// The reverse of ToProxyContextMenu. It builds the public menu through the registered creator.
/// </summary>
internal static void ToPublicContextMenu(Autodesk.Revit.Proxy.UI.ContextMenuProxy pProxyObj, ref Autodesk.Revit.UI.ContextMenu pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.ContextMenu;
}
}
}


/// <summary>
/// Public-to-proxy half of the ScheduleField pair. It takes the proxy from getProxy.
/// </summary>
internal static void ToProxyScheduleField(Autodesk.Revit.DB.ScheduleField pPublicObj, ref Autodesk.Revit.Proxy.DB.ScheduleFieldProxy pProxyObj) {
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
/// Proxy-to-public half of the ScheduleField pair. A missing creator leaves pPublicObj as passed
/// in.
/// </summary>
internal static void ToPublicScheduleField(Autodesk.Revit.Proxy.DB.ScheduleFieldProxy pProxyObj, ref Autodesk.Revit.DB.ScheduleField pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.DB.ScheduleField;
}
}
}


/// <summary>
/// Public-to-proxy half of the pressure drop UI data pair. It takes the proxy from getProxy.
/// </summary>
internal static void ToProxyDuctFittingPressureDropUIData(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj) {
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
/// Proxy-to-public half of the pressure drop UI data pair, built through the registered creator.
/// </summary>
internal static void ToPublicDuctFittingPressureDropUIData(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj) {
if (pProxyObj == null)
{
pPublicObj = null;
}
else
{
PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
if (creator != null)
{
pPublicObj = creator(pProxyObj) as Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData;
}
}
}


/// <summary>
/// Null gives null. Otherwise the load combination UI data's proxy comes from getProxy without a
/// cast.
/// </summary>
internal static void ToProxyElectricalAnalyticalLoadCombinationUIData(Autodesk.Revit.UI.Electrical.ElectricalAnalyticalLoadCombinationUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Electrical.ElectricalAnalyticalLoadCombinationUIDataProxy pProxyObj) {
if (pPublicObj == null)
{
pProxyObj = null;
}
else
{
pProxyObj = pPublicObj.getProxy();
}
}
}
