/*
 * Converts values between the public Revit API types and their proxy counterparts, in both
 * directions, one static method per type. Each method takes a source value, writes its result
 * through a ref parameter, and accepts a tag argument that no body reads. Enum values cross by a
 * plain cast, reference types go to proxy form through a null check and getProxy, and the reverse
 * direction delegates to the shared ToPublic* and Convert*ToPublic helpers. Lists, sets and
 * dictionaries are rebuilt entry by entry with those same helpers, and a null container maps to a
 * null result rather than an empty one.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.DB.Fabrication;
using Autodesk.Revit.Proxy.DB.Mechanical;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.Proxy.UI.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Mechanical;

internal partial class Module1
{
	internal static void ToastIconToProxy(AToastNotificationIcon publicObj, ref AToastNotificationIconProxy proxyObj, _api_publictype_tag_enum tag)
	{
		// The cast maps by underlying numeric value, not by member name, so a value with no named
		// member in the target enum still passes through unchanged.
		proxyObj = (AToastNotificationIconProxy)publicObj;
	}

	internal static void UIThemeToProxy(UITheme publicObj, ref UIThemeProxy proxyObj, _api_publictype_tag_enum tag)
	{
		proxyObj = (UIThemeProxy)publicObj;
	}

	internal static void ColorFromProxy(ColorProxy pProxyObj, ref Color pPublicObj, _api_publictype_tag_commontype tag)
	{
		Module1.ToPublicColor(pProxyObj, ref pPublicObj);
	}

	internal static void UIThemeFromProxy(UIThemeProxy proxyObj, ref UITheme publicObj, _api_publictype_tag_enum tag)
	{
		publicObj = (UITheme)proxyObj;
	}

	internal static void ColorToProxy(Color pPublicObj, ref ColorProxy pProxyObj, _api_publictype_tag_commontype tag)
	{
		// Casting to object forces a reference comparison, so any == operator the type may
		// overload plays no part in the null test.
		if ((object)pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			// The proxy is fetched through the APIObject base and narrowed with as, which yields
			// null instead of throwing if the returned proxy is not a ColorProxy.
			pProxyObj = ((APIObject)pPublicObj).getProxy() as ColorProxy;
		}
	}

	internal static void ItemSelectionDialogResultFromProxy(ItemSelectionDialogResultProxy proxyObj, ref ItemSelectionDialogResult publicObj, _api_publictype_tag_enum tag)
	{
		publicObj = (ItemSelectionDialogResult)proxyObj;
	}

	internal static void ContextMenuToProxy(ContextMenu pPublicObj, ref ContextMenuProxy pProxyObj, _api_publictype_tag_commontype tag)
	{
		// Null maps to a null proxy so callers can pass an absent value straight through; getProxy
		// is only called on a real object.
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = pPublicObj.getProxy();
		}
	}

	internal static void MenuItemToProxy(MenuItem pPublicObj, ref MenuItemProxy pProxyObj, _api_publictype_tag_commontype tag)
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

	internal static void ContextMenuManagerFromProxy(ContextMenuManagerProxy pProxyObj, ref ContextMenuManager pPublicObj, _api_publictype_tag_commontype tag)
	{
		// The proxy-to-public direction delegates entirely to the shared helper, so null handling
		// for this type lives there.
		Module1.ToPublicContextMenuManager(pProxyObj, ref pPublicObj);
	}

	internal static void ContextMenuCreatorToProxy(IContextMenuCreator pPublicObj, ref IContextMenuCreatorBase pProxyObj, _api_publictype_tag_interface tag)
	{
		// Interface values are not unwrapped with getProxy here; the helper decides how an
		// IContextMenuCreator is represented on the proxy side.
		Module1.ConvertContextMenuCreatorToProxy(pPublicObj, ref pProxyObj);
	}

	internal static void IntToProxy(int publicObj, ref int proxyObj, _api_publictype_tag_implicit tag)
	{
		// Int, uint, long and nint have the same type on both sides, so these converters are plain
		// copies that exist to fit the common converter shape.
		proxyObj = publicObj;
	}

	internal static void UIntFromProxy(uint proxyObj, ref uint publicObj, _api_publictype_tag_implicit tag)
	{
		publicObj = proxyObj;
	}

	internal static void UIntToProxy(uint publicObj, ref uint proxyObj, _api_publictype_tag_implicit tag)
	{
		proxyObj = publicObj;
	}

	internal static void NIntFromProxy(nint proxyObj, ref nint publicObj, _api_publictype_tag_implicit tag)
	{
		// The local copy adds nothing; nint is the same native-sized integer on both sides, so the
		// value is passed through as is.
		nint value = proxyObj;
		publicObj = value;
	}

	internal static void NIntToProxy(nint publicObj, ref nint proxyObj, _api_publictype_tag_implicit tag)
	{
		nint value = publicObj;
		proxyObj = value;
	}

	internal static void DocumentToProxy(Document pPublicObj, ref DocumentProxy pProxyObj, _api_publictype_tag_commontype tag)
	{
		// Same null-then-getProxy pattern as the other reference types, with the object cast
		// keeping the test a pure reference check.
		if ((object)pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = pPublicObj.getProxy();
		}
	}

	internal static void DockablePaneIdFromProxy(DockablePaneIdProxy pProxyObj, ref Autodesk.Revit.UI.DockablePaneId pPublicObj, _api_publictype_tag_commontype tag)
	{
		// Built by the shared helper rather than by a cast, because DockablePaneId is a reference
		// type and not an enum.
		Module1.ToPublicDockablePaneId(pProxyObj, ref pPublicObj);
	}

	internal static void DockPositionFromProxy(DockPositionProxy proxyObj, ref DockPosition publicObj, _api_publictype_tag_enum tag)
	{
		// Enum-to-enum cast in both directions; a round trip through DockPositionToProxy returns
		// the starting value.
		publicObj = (DockPosition)proxyObj;
	}

	internal static void DockPositionToProxy(DockPosition publicObj, ref DockPositionProxy proxyObj, _api_publictype_tag_enum tag)
	{
		proxyObj = (DockPositionProxy)publicObj;
	}

	internal static void RectangleFromProxy(RectangleProxy pProxyObj, ref Autodesk.Revit.DB.Rectangle pPublicObj, _api_publictype_tag_commontype tag)
	{
		Module1.ToPublicRectangle(pProxyObj, ref pPublicObj);
	}

	internal static void RectangleToProxy(Autodesk.Revit.DB.Rectangle pPublicObj, ref RectangleProxy pProxyObj, _api_publictype_tag_commontype tag)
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

	internal static void DockablePaneToProxy(DockablePane pPublicObj, ref DockablePaneProxy pProxyObj, _api_publictype_tag_commontype tag)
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

	internal static void DoubleClickOptionsFromProxy(DoubleClickOptionsProxy pProxyObj, ref DoubleClickOptions pPublicObj, _api_publictype_tag_commontype tag)
	{
		// The options object is built by the shared helper, while the enum parts such as target
		// and action are converted by the cast methods below.
		Module1.ToPublicDoubleClickOptions(pProxyObj, ref pPublicObj);
	}

	internal static void DoubleClickTargetToProxy(DoubleClickTarget publicObj, ref DoubleClickTargetProxy proxyObj, _api_publictype_tag_enum tag)
	{
		proxyObj = (DoubleClickTargetProxy)publicObj;
	}

	internal static void DoubleClickActionFromProxy(DoubleClickActionProxy proxyObj, ref DoubleClickAction publicObj, _api_publictype_tag_enum tag)
	{
		publicObj = (DoubleClickAction)proxyObj;
	}

	internal static void DoubleClickActionToProxy(DoubleClickAction publicObj, ref DoubleClickActionProxy proxyObj, _api_publictype_tag_enum tag)
	{
		proxyObj = (DoubleClickActionProxy)publicObj;
	}

	internal static void EntityFromProxy(EntityProxy pProxyObj, ref Entity pPublicObj, _api_publictype_tag_commontype tag)
	{
		// The extensible storage entity is rebuilt by its own helper, since an Entity carries
		// schema data that a single cast cannot carry.
		Module1.ToPublicExtensibleStorageEntity(pProxyObj, ref pPublicObj);
	}

	internal static void EntityToProxy(Entity pPublicObj, ref EntityProxy pProxyObj, _api_publictype_tag_commontype tag)
	{
		// The reference check on object means an Entity that merely compares equal to null through
		// an overloaded operator is still passed to getProxy.
		if ((object)pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			pProxyObj = pPublicObj.getProxy();
		}
	}

	internal static void DuctFittingAndAccessoryDataFromProxy(DuctFittingAndAccessoryDataProxy pProxyObj, ref DuctFittingAndAccessoryData pPublicObj, _api_publictype_tag_commontype tag)
	{
		Module1.ToPublicDuctFittingAndAccessoryData(pProxyObj, ref pPublicObj);
	}

	internal static void UnitsFromProxy(UnitsProxy pProxyObj, ref Units pPublicObj, _api_publictype_tag_commontype tag)
	{
		Module1.ToPublicUnits(pProxyObj, ref pPublicObj);
	}

	internal static void DuctPressureDropItemsFromProxy(IList<DuctFittingAndAccessoryPressureDropUIDataItemProxy> proxyList, ref IList<DuctFittingAndAccessoryPressureDropUIDataItem> publicList, _api_publictype_tag_ilist tag)
	{
		// A null proxy list gives a null public list, not an empty one, so callers can still tell
		// an absent list apart from an empty one.
		if (proxyList == null)
		{
			publicList = null;
			return;
		}
		// Capacity is set to the source count so the list never grows during the loop; output
		// order follows the proxy list's enumeration order.
		publicList = new List<DuctFittingAndAccessoryPressureDropUIDataItem>(proxyList.Count);
		foreach (DuctFittingAndAccessoryPressureDropUIDataItemProxy item in proxyList)
		{
			DuctFittingAndAccessoryPressureDropUIDataItem publicItem = null;
			// Each item is converted on its own and added even if the helper leaves it null, so
			// the output always has exactly as many entries as the input.
			Module1.ConvertPressureDropUIDataItemToPublic(item, ref publicItem);
			publicList.Add(publicItem);
		}
	}

	internal static void ElementIdMapFromProxy(IDictionary<ElementIdProxy, ElementIdProxy> proxyDictionary, ref IDictionary<ElementId, ElementId> publicDictionary, _api_publictype_tag_idictionary tag)
	{
		if (proxyDictionary == null)
		{
			publicDictionary = null;
			return;
		}
		// Keys and values are converted separately with the same ElementId helper.
		publicDictionary = new Dictionary<ElementId, ElementId>(proxyDictionary.Count);
		foreach (KeyValuePair<ElementIdProxy, ElementIdProxy> item in proxyDictionary)
		{
			ElementId publicKey = null;
			Module1.ConvertElementIdToPublic(item.Key, ref publicKey);
			ElementId publicValue = null;
			Module1.ConvertElementIdToPublic(item.Value, ref publicValue);
			// Dictionary.Add throws ArgumentException if two proxy keys convert to equal public
			// keys, and ArgumentNullException if a converted key is null.
			publicDictionary.Add(publicKey, publicValue);
		}
	}

	internal static void ExternalDataManagerCommandToProxy(ExternalDataManagerCommand pPublicObj, ref ExternalDataManagerCommandProxy pProxyObj, _api_publictype_tag_commontype tag)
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

	internal static void ExternalDataManagerCommandIdToProxy(ExternalDataManagerCommandId pPublicObj, ref ExternalDataManagerCommandIdProxy pProxyObj, _api_publictype_tag_commontype tag)
	{
		if (pPublicObj == null)
		{
			pProxyObj = null;
		}
		else
		{
			// The as cast gives null rather than an exception when getProxy returns some other
			// proxy type.
			pProxyObj = pPublicObj.getProxy() as ExternalDataManagerCommandIdProxy;
		}
	}

	internal static void ExternalDataManagerCommandIdFromProxy(ExternalDataManagerCommandIdProxy pProxyObj, ref ExternalDataManagerCommandId pPublicObj, _api_publictype_tag_commontype tag)
	{
		Module1.ToPublicExternalDataManagerCommandId(pProxyObj, ref pPublicObj);
	}

	internal static void ExternalDataManagerDataItemToProxy(ExternalDataManagerDataItem pPublicObj, ref ExternalDataManagerDataItemProxy pProxyObj, _api_publictype_tag_commontype tag)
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

	internal static void ExternalDataManagerDataItemIdToProxy(ExternalDataManagerDataItemId pPublicObj, ref ExternalDataManagerDataItemIdProxy pProxyObj, _api_publictype_tag_commontype tag)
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

	internal static void LinkedFileStatusFromProxy(LinkedFileStatusProxy proxyObj, ref LinkedFileStatus publicObj, _api_publictype_tag_enum tag)
	{
		// LinkedFileStatus uses the same value cast in both directions, so both methods agree on
		// every numeric value.
		publicObj = (LinkedFileStatus)proxyObj;
	}

	internal static void LinkedFileStatusToProxy(LinkedFileStatus publicObj, ref LinkedFileStatusProxy proxyObj, _api_publictype_tag_enum tag)
	{
		proxyObj = (LinkedFileStatusProxy)publicObj;
	}

	internal static void ExternalDataManagerDataItemIdFromProxy(ExternalDataManagerDataItemIdProxy pProxyObj, ref ExternalDataManagerDataItemId pPublicObj, _api_publictype_tag_commontype tag)
	{
		// Used by ExternalDataManagerCommandIdListFromProxy for each item as well as for single
		// values, so both paths convert ids the same way.
		Module1.ToPublicExternalDataManagerDataItemId(pProxyObj, ref pPublicObj);
	}

	internal static void LongToProxy(long publicObj, ref long proxyObj, _api_publictype_tag_implicit tag)
	{
		proxyObj = publicObj;
	}

	internal static void LongFromProxy(long proxyObj, ref long publicObj, _api_publictype_tag_implicit tag)
	{
		publicObj = proxyObj;
	}

	internal static void ExternalDataManagerToolToProxy(ExternalDataManagerTool pPublicObj, ref ExternalDataManagerToolProxy pProxyObj, _api_publictype_tag_commontype tag)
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

	internal static void ExternalDataManagerCommandIdListToProxy(IList<ExternalDataManagerCommandId> publicList, ref IList<ExternalDataManagerCommandIdProxy> proxyList, _api_publictype_tag_ilist tag)
	{
		if (publicList == null)
		{
			proxyList = null;
			return;
		}
		// Items are converted in place, in order, so a given position in the proxy list matches
		// the same position in the public list.
		proxyList = new List<ExternalDataManagerCommandIdProxy>(publicList.Count);
		foreach (ExternalDataManagerCommandId item in publicList)
		{
			ExternalDataManagerCommandIdProxy proxyItem;
			// A null entry stays null in the output instead of being skipped, which keeps the list
			// length and the positions of the other items intact.
			if (item == null)
			{
				proxyItem = null;
			}
			else
			{
				proxyItem = item.getProxy() as ExternalDataManagerCommandIdProxy;
			}
			proxyList.Add(proxyItem);
		}
	}

	internal static void ExternalDataManagerCommandIdListFromProxy(IList<ExternalDataManagerCommandIdProxy> proxyList, ref IList<ExternalDataManagerCommandId> publicList, _api_publictype_tag_ilist tag)
	{
		if (proxyList == null)
		{
			publicList = null;
			return;
		}
		publicList = new List<ExternalDataManagerCommandId>(proxyList.Count);
		foreach (ExternalDataManagerCommandIdProxy item in proxyList)
		{
			ExternalDataManagerCommandId publicItem = null;
			// No null check here; how a null proxy item is treated depends entirely on
			// ToPublicExternalDataManagerCommandId.
			Module1.ToPublicExternalDataManagerCommandId(item, ref publicItem);
			publicList.Add(publicItem);
		}
	}

	internal static void ExternalDataManagerServerListFromProxy(IList<IExternalDataManagerServerBase> proxyList, ref IList<IExternalDataManagerServer> publicList, _api_publictype_tag_ilist tag)
	{
		if (proxyList == null)
		{
			publicList = null;
			return;
		}
		publicList = new List<IExternalDataManagerServer>(proxyList.Count);
		foreach (IExternalDataManagerServerBase proxyItem in proxyList)
		{
			IExternalDataManagerServer item = null;
			// Server interfaces are rebuilt by a helper because the proxy list holds the base
			// interface type and the public list needs the public interface.
			Module1.ConvertExternalDataManagerServerToPublic(proxyItem, ref item);
			publicList.Add(item);
		}
	}

	internal static void ManageLinkServerListFromProxy(IList<IManageLinkServerBaseBase> proxyList, ref IList<IManageLinkServerBase> publicList, _api_publictype_tag_ilist tag)
	{
		if (proxyList == null)
		{
			publicList = null;
			return;
		}
		publicList = new List<IManageLinkServerBase>(proxyList.Count);
		foreach (IManageLinkServerBaseBase proxyItem in proxyList)
		{
			IManageLinkServerBase item = null;
			// Same element-by-element rebuild as the server list, using the link-server helper for
			// each entry.
			Module1.ConvertManageLinkServerBaseToPublic(proxyItem, ref item);
			publicList.Add(item);
		}
	}

	internal static void ExternalDataManagerCommandListFromProxy(IList<ExternalDataManagerCommandProxy> proxyList, ref IList<ExternalDataManagerCommand> publicList, _api_publictype_tag_ilist tag)
	{
		if (proxyList == null)
		{
			publicList = null;
			return;
		}
		publicList = new List<ExternalDataManagerCommand>(proxyList.Count);
		foreach (ExternalDataManagerCommandProxy proxyItem in proxyList)
		{
			ExternalDataManagerCommand item = null;
			// Each command proxy is wrapped by the helper; the list keeps the proxy order and
			// count.
			Module1.ConvertExternalDataManagerCommandToPublic(proxyItem, ref item);
			publicList.Add(item);
		}
	}

	internal static void LongListToProxy(IList<long> publicList, ref IList<long> proxyList, _api_publictype_tag_ilist tag)
	{
		if (publicList == null)
		{
			proxyList = null;
			return;
		}
		// Copies into a new list, so later changes to the caller's list do not reach the proxy
		// list, and the reverse holds too.
		proxyList = new List<long>(publicList.Count);
		foreach (long obj in publicList)
		{
			proxyList.Add(obj);
		}
	}

	internal static void FabricationPartBrowserOperationFromProxy(FabricationPartBrowserOperationProxy proxyObj, ref FabricationPartBrowserOperation publicObj, _api_publictype_tag_enum tag)
	{
		// Only a from-proxy cast exists for this enum among these converters.
		publicObj = (FabricationPartBrowserOperation)proxyObj;
	}

	internal static void ElementIdSetFromProxy(ISet<ElementIdProxy> proxySet, ref ISet<ElementId> publicSet, _api_publictype_tag_iset tag)
	{
		if (proxySet == null)
		{
			publicSet = null;
			return;
		}
		// No capacity is given to the HashSet; duplicates collapse on Add, so if two proxies
		// convert to equal ElementIds the public set has one entry fewer.
		publicSet = new HashSet<ElementId>();
		foreach (ElementIdProxy item in proxySet)
		{
			ElementId publicItem = null;
			Module1.ConvertElementIdToPublic(item, ref publicItem);
			// HashSet.Add returns false on a duplicate instead of throwing, unlike the dictionary
			// converters, which throw.
			publicSet.Add(publicItem);
		}
	}

	internal static void ElementIdIntMapFromProxy(IDictionary<ElementIdProxy, int> proxyDictionary, ref IDictionary<ElementId, int> publicDictionary, _api_publictype_tag_idictionary tag)
	{
		if (proxyDictionary == null)
		{
			publicDictionary = null;
			return;
		}
		publicDictionary = new Dictionary<ElementId, int>(proxyDictionary.Count);
		foreach (KeyValuePair<ElementIdProxy, int> item in proxyDictionary)
		{
			ElementId publicKey = null;
			Module1.ConvertElementIdToPublic(item.Key, ref publicKey);
			// Int values need no conversion, so only the key goes through the ElementId helper.
			int value = item.Value;
			publicDictionary.Add(publicKey, value);
		}
	}

	internal static void IntSetFromProxy(ISet<int> proxySet, ref ISet<int> publicSet, _api_publictype_tag_iset tag)
	{
		if (proxySet == null)
		{
			publicSet = null;
			return;
		}
		// Ints are copied as they are; since the source is already a set, the new set ends up with
		// the same members.
		publicSet = new HashSet<int>();
		foreach (int item in proxySet)
		{
			publicSet.Add(item);
		}
	}

	internal static void ElementIdSetMapFromProxy(IDictionary<ElementIdProxy, ISet<ElementIdProxy>> proxyDictionary, ref IDictionary<ElementId, ISet<ElementId>> publicDictionary, _api_publictype_tag_idictionary tag)
	{
		if (proxyDictionary == null)
		{
			publicDictionary = null;
			return;
		}
		// Each map value is itself a set, so it is converted with ElementIdSetFromProxy.
		publicDictionary = new Dictionary<ElementId, ISet<ElementId>>(proxyDictionary.Count);
		foreach (KeyValuePair<ElementIdProxy, ISet<ElementIdProxy>> item in proxyDictionary)
		{
			ElementId publicKey = null;
			Module1.ConvertElementIdToPublic(item.Key, ref publicKey);
			ISet<ElementId> publicValue = null;
			// The default tag is passed only to satisfy the signature; a null inner set becomes a
			// null value under its converted key, not an empty set.
			Module1.ElementIdSetFromProxy(item.Value, ref publicValue, default(_api_publictype_tag_iset));
			// As in the other dictionary converters, keys that collide after conversion make Add
			// throw, and nothing already added is removed.
			publicDictionary.Add(publicKey, publicValue);
		}
	}

	internal static void FabricationPartSizeSetMapFromProxy(IDictionary<FabricationPartSizeMapProxy, ISet<FabricationPartSizeMapProxy>> proxyDictionary, ref IDictionary<FabricationPartSizeMap, ISet<FabricationPartSizeMap>> publicDictionary, _api_publictype_tag_idictionary tag)
	{
		if (proxyDictionary == null)
		{
			publicDictionary = null;
			return;
		}
		// Keys go through the size-map helper and values through FabricationPartSizeSetFromProxy,
		// so both sides use the same conversion.
		publicDictionary = new Dictionary<FabricationPartSizeMap, ISet<FabricationPartSizeMap>>(proxyDictionary.Count);
		foreach (KeyValuePair<FabricationPartSizeMapProxy, ISet<FabricationPartSizeMapProxy>> item in proxyDictionary)
		{
			FabricationPartSizeMap publicKey = null;
			Module1.ConvertFabricationPartSizeMapToPublic(item.Key, ref publicKey);
			ISet<FabricationPartSizeMap> publicValue = null;
			// Like the ElementId version, a null value set stays null and duplicates inside a
			// value set collapse.
			Module1.FabricationPartSizeSetFromProxy(item.Value, ref publicValue, default(_api_publictype_tag_iset));
			publicDictionary.Add(publicKey, publicValue);
		}
	}

	internal static void ConnectorDomainTypeFromProxy(ConnectorDomainTypeProxy proxyObj, ref ConnectorDomainType publicObj, _api_publictype_tag_enum tag)
	{
		// The domain type crosses by numeric value, like every other enum converter here.
		publicObj = (ConnectorDomainType)proxyObj;
	}

	internal static void ConnectorProfileTypeSetFromProxy(ISet<ConnectorProfileTypeProxy> proxySet, ref ISet<ConnectorProfileType> publicSet, _api_publictype_tag_iset tag)
	{
		if (proxySet == null)
		{
			publicSet = null;
			return;
		}
		publicSet = new HashSet<ConnectorProfileType>();
		foreach (ConnectorProfileTypeProxy item in proxySet)
		{
			// Each member is cast by value; the result has at most as many members as the proxy
			// set, fewer if distinct proxy values cast to equal public values.
			publicSet.Add((ConnectorProfileType)item);
		}
	}

	internal static void FabricationPartSizeSetFromProxy(ISet<FabricationPartSizeMapProxy> proxySet, ref ISet<FabricationPartSizeMap> publicSet, _api_publictype_tag_iset tag)
	{
		if (proxySet == null)
		{
			publicSet = null;
			return;
		}
		// Called directly and from FabricationPartSizeSetMapFromProxy; whether two converted size
		// maps count as duplicates depends on FabricationPartSizeMap's own equality.
		publicSet = new HashSet<FabricationPartSizeMap>();
		foreach (FabricationPartSizeMapProxy item in proxySet)
		{
			FabricationPartSizeMap publicItem = null;
			// The helper builds each public size map separately, and the converted item is added
			// even if it is null, since a HashSet accepts one null member.
			Module1.ConvertFabricationPartSizeMapToPublic(item, ref publicItem);
			publicSet.Add(publicItem);
		}
	}
}
