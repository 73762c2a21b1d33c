/*
 * Converts between managed proxy objects and native pointers for fabrication, MEP analytical,
 * pressure-drop and related types, and supplies deletion, creator and bridge-creation helpers.
 * Each ManagedToNative converter writes a proxy's native pointer into an out slot. For a null
 * proxy it either zeroes the slot, throws ArgumentNullExceptionProxy, or leaves the slot
 * untouched, depending on convParam. NativeToManaged converters either move a pointer out of a
 * holder record, zeroing the record's slot, or wrap a pointer directly with owned false. Delete
 * helpers run a type-specific cleanup first and then, depending on flag bits, release storage or
 * hand it to another routine.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Analysis;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.DB.Fabrication;
using Autodesk.Revit.Proxy.DB.Mechanical;
using Autodesk.Revit.Proxy.DB.Plumbing;
using Autodesk.Revit.Proxy.Exceptions;

internal partial class Module1
{
	/// <summary>
	/// Builds a FabricationHostedInfoProxy around pNativeObj and forwards owned to the proxy
	/// constructor as given; every other creator in this class follows the same shape for its own
	/// type.
	/// </summary>
	internal unsafe static object FabricationHostedInfoProxy_FabricationHostedInfo_Creator(FabricationHostedInfo* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new FabricationHostedInfoProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Delegates entirely to ohx with the same native pointer and managed reference, so any
	/// conversion rule for part size maps lives there and not in this wrapper.
	/// </summary>
	internal unsafe static void NativeToManagedPartSizeMap(FabricationPartSizeMap* nativeObj, ref FabricationPartSizeMapProxy managedObj)
	{
		ohx(nativeObj, ref managedObj);
	}
	/// <summary>
	/// A non-null proxy has its native pointer written into *nativeObj. A null proxy with no
	/// convParam returns without writing the slot. With Set_Null_On_Error the slot gets zero. With
	/// any other option, ArgumentNullExceptionProxy is thrown. Callers that need a defined slot
	/// value on null must pass a convParam.
	/// </summary>
	internal unsafe static void ManagedToNativePartSizeMap(FabricationPartSizeMapProxy managedObj, FabricationPartSizeMap** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		// The cast to object makes this a reference comparison, so any == operator defined on the
		// proxy type cannot change the outcome of the null test.
		if ((object)managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				// The exception carries an identifier for this converter plus convParam.ArgName
				// and convParam's text, so the error names the parameter that was null.
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIFabricationPartSizeMapProxyTypeConverter.h", 80, "APIFabricationPartSizeMapProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			// Without a convParam a null proxy is ignored and *nativeObj keeps whatever value the
			// caller left in it.
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsFabricationPartSizeMap();
	}
	/// <summary>
	/// Runs vyq on h before any release, then returns h whether or not the memory was freed. After
	/// a release, the returned value is only an address and must not be dereferenced.
	/// </summary>
	internal unsafe static void* DeleteNetworkChangeService(FabricationNetworkChangeService* h, uint deleteFlags)
	{
		vyq(h);
		// Bit 1 of deleteFlags decides whether storage is released after the cleanup call on h. When the
		// bit is clear, only the cleanup runs and the memory stays with the caller.
		if ((deleteFlags & 1) != 0)
		{
			delete(h, 320uL);
		}
		return h;
	}
	/// <summary>
	/// Reads eight bytes at h as a signed long and reinterprets them as ulong, keeping the bit
	/// pattern. A stored -1 comes back as 18446744073709551615.
	/// </summary>
	internal unsafe static ulong GetWrapperValue(UInt64Wrapper* h)
	{
		return (ulong)(*(long*)h);
	}
	/// <summary>
	/// Moves a pointer out of the holder record. A zero first slot yields a null proxy. Otherwise
	/// the pointer is read, the slot is cleared, and the proxy is built with the one-argument
	/// constructor.
	/// </summary>
	internal unsafe static void NativeToManagedPartRouteEnd(NativeRecord078* nativeObj, ref FabricationPartRouteEndProxy managedObj)
	{
		nuint address = (nuint)(*(long*)nativeObj);
		if (address == 0)
		{
			managedObj = null;
			return;
		}
		FabricationPartRouteEnd* takenObject = (FabricationPartRouteEnd*)address;
		*(long*)nativeObj = 0L;
		managedObj = new FabricationPartRouteEndProxy(takenObject);
	}
	/// <summary>
	/// Uses the same null handling as the part size map converter. The test here has no object
	/// cast, so any == overload on FabricationPartRouteEndProxy takes part in it.
	/// </summary>
	internal unsafe static void ManagedToNativePartRouteEnd(FabricationPartRouteEndProxy managedObj, FabricationPartRouteEnd** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIFabricationPartRouteEndProxyTypeConverter.h", 80, "APIFabricationPartRouteEndProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsFabricationPartRouteEnd();
	}
	/// <summary>
	/// For save-job options, this follows the same three-way null rule: skip the write without
	/// convParam, zero the slot under Set_Null_On_Error, otherwise throw.
	/// </summary>
	internal unsafe static void ManagedToNativeSaveJobOptions(FabricationSaveJobOptionsProxy managedObj, FabricationSaveJobOptions** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIFabricationSaveJobOptionsProxyTypeConverter.h", 80, "APIFabricationSaveJobOptionsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsFabricationSaveJobOptions();
	}
	/// <summary>
	/// Moves the pointer out of the record and zeroes the slot, like the route-end converter, but
	/// builds the proxy with owned set to true.
	/// </summary>
	internal unsafe static void NativeToManagedServiceButton(NativeRecord085* nativeObj, ref FabricationServiceButtonProxy managedObj)
	{
		nuint address = (nuint)(*(long*)nativeObj);
		if (address == 0)
		{
			managedObj = null;
			return;
		}
		FabricationServiceButton* takenObject = (FabricationServiceButton*)address;
		*(long*)nativeObj = 0L;
		// Passing true here, unlike the route-end proxy's one-argument constructor, states the
		// ownership explicitly at the call.
		managedObj = new FabricationServiceButtonProxy(takenObject, true);
	}
	/// <summary>
	/// For a service button, a null proxy is handled by convParam as in the other ManagedToNative
	/// converters. A non-null one supplies its native pointer through
	/// getNativeObjectAsFabricationServiceButton.
	/// </summary>
	internal unsafe static void ManagedToNativeServiceButton(FabricationServiceButtonProxy managedObj, FabricationServiceButton** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIFabricationServiceButtonProxyTypeConverter.h", 72, "APIFabricationServiceButtonProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsFabricationServiceButton();
	}
	/// <summary>
	/// Same take-and-clear sequence as the service-button converter: a zero slot gives null,
	/// otherwise the slot is zeroed and the proxy is built with owned true.
	/// </summary>
	internal unsafe static void NativeToManagedVersionInfo(NativeRecord087* nativeObj, ref FabricationVersionInfoProxy managedObj)
	{
		nuint address = (nuint)(*(long*)nativeObj);
		if (address == 0)
		{
			managedObj = null;
			return;
		}
		FabricationVersionInfo* takenObject = (FabricationVersionInfo*)address;
		*(long*)nativeObj = 0L;
		managedObj = new FabricationVersionInfoProxy(takenObject, true);
	}
	/// <summary>
	/// Writes zero into the first eight bytes at h and returns h, so the caller can keep using the
	/// same handle after clearing it.
	/// </summary>
	internal unsafe static bme* ClearHandleBme(bme* h)
	{
		*(long*)h = 0L;
		return h;
	}
	internal unsafe static object FabricationPartProxy_FabricationPart_Creator(FabricationPart* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new FabricationPartProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Element converter with the object-cast null test. Only a real null reference counts as
	/// missing, whatever equality the proxy type defines.
	/// </summary>
	internal unsafe static void ManagedToNativeElement(ElementProxy managedObj, Element** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if ((object)managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIElementProxyTypeConverter.h", 76, "APIElementProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsElement();
	}
	/// <summary>
	/// Runs ucx on h and releases storage only when bit 1 is set. Unlike DeleteRodInfo, there is no
	/// second branch on bit 4 here.
	/// </summary>
	internal unsafe static void* DeletePartRouteEnd(FabricationPartRouteEnd* h, uint deleteFlags)
	{
		ucx(h);
		if ((deleteFlags & 1) != 0)
		{
			delete(h, 64uL);
		}
		return h;
	}
	/// <summary>
	/// Part-type converter with the object-cast null test. A non-null proxy contributes
	/// getNativeObjectAsFabricationPartType.
	/// </summary>
	internal unsafe static void ManagedToNativePartType(FabricationPartTypeProxy managedObj, FabricationPartType** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if ((object)managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIFabricationPartTypeProxyTypeConverter.h", 76, "APIFabricationPartTypeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsFabricationPartType();
	}
	internal unsafe static object FabricationPartTypeProxy_FabricationPartType_Creator(FabricationPartType* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new FabricationPartTypeProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Combines two flag bits. With bit 1 clear, only ucy runs. With bit 1 set and bit 4 clear, h
	/// goes to ucw. With both set, h is released through delete. For example, flags 5 reach delete,
	/// flags 1 reach ucw, and flags 4 alone release nothing.
	/// </summary>
	internal unsafe static void* DeleteRodInfo(FabricationRodInfo* h, uint deleteFlags)
	{
		ucy(h);
		if ((deleteFlags & 1) != 0)
		{
			// Bit 4 is tested only inside the bit 1 branch, so it has no effect unless a release
			// was requested.
			if ((deleteFlags & 4) == 0)
			{
				ucw(h);
			}
			else
			{
				delete(h, 56uL);
			}
		}
		return h;
	}
	internal unsafe static object FabricationRodInfoProxy_FabricationRodInfo_Creator(FabricationRodInfo* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new FabricationRodInfoProxy(pNativeObj, owned);
	}
	internal unsafe static object FabricationServiceSettingsProxy_FabricationServiceSettings_Creator(FabricationServiceSettings* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new FabricationServiceSettingsProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Reinterprets h from bmg to btd without conversion and passes it to pmi, so pmi receives the
	/// same address.
	/// </summary>
	internal unsafe static void ReleaseNativeHandle(StandardLayouts.bmg* h)
	{
		pmi((StandardLayouts.btd*)h);
	}
	/// <summary>
	/// Calls the static create on the analytical-current bridge creator with no arguments. Any
	/// return value is discarded.
	/// </summary>
	internal static void InitAnalyticalCurrentBridge()
	{
		IAnalyticalCurrentCalculationServerBridgeCreator.create();
	}
	/// <summary>
	/// Calls the same create as InitAnalyticalCurrentBridge and returns h unchanged. Nothing is
	/// written through h, so its memory is not initialized here.
	/// </summary>
	internal unsafe static ah.IAnalyticalCurrentCalculationServerBridgeCreatorConstructor* InitAnalyticalCurrentBridgeConstructor(ah.IAnalyticalCurrentCalculationServerBridgeCreatorConstructor* h)
	{
		IAnalyticalCurrentCalculationServerBridgeCreator.create();
		return h;
	}
	/// <summary>
	/// Schema converter with the object-cast null test. A non-null SchemaProxy contributes
	/// getNativeObjectAsESSchema.
	/// </summary>
	internal unsafe static void ManagedToNativeSchema(SchemaProxy managedObj, ESSchema** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if ((object)managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\UtilityAPI\\inc\\APIESSchemaProxyTypeConverter.h", 72, "APIESSchemaProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsESSchema();
	}
	/// <summary>
	/// Calls the static create for the duct fitting and accessory pressure-drop bridge and discards
	/// any result.
	/// </summary>
	internal static void InitDuctFittingPressureDropBridge()
	{
		IDuctFittingAndAccessoryPressureDropServerBridgeCreator.create();
	}
	/// <summary>
	/// Calls the same create as InitDuctFittingPressureDropBridge and returns h as passed in.
	/// </summary>
	internal unsafe static ah.IDuctFittingAndAccessoryPressureDropServerBridgeCreatorConstructor* InitDuctFittingPressureDropBridgeConstructor(ah.IDuctFittingAndAccessoryPressureDropServerBridgeCreatorConstructor* h)
	{
		IDuctFittingAndAccessoryPressureDropServerBridgeCreator.create();
		return h;
	}
	/// <summary>
	/// Calls the static create for the duct pressure-drop bridge with no arguments.
	/// </summary>
	internal static void InitDuctPressureDropBridge()
	{
		IDuctPressureDropServerBridgeCreator.create();
	}
	/// <summary>
	/// Calls the same create as InitDuctPressureDropBridge and returns h untouched.
	/// </summary>
	internal unsafe static ah.IDuctPressureDropServerBridgeCreatorConstructor* InitDuctPressureDropBridgeConstructor(ah.IDuctPressureDropServerBridgeCreatorConstructor* h)
	{
		IDuctPressureDropServerBridgeCreator.create();
		return h;
	}
	/// <summary>
	/// Wraps nativeObj itself rather than a pointer held in a record. A null pointer yields a null
	/// proxy. Otherwise the proxy gets owned false and nothing is cleared, so the native side keeps
	/// the object.
	/// </summary>
	internal unsafe static void NativeToManagedPipeFittingPressureDropData(PipeFittingAndAccessoryPressureDropData* nativeObj, ref PipeFittingAndAccessoryPressureDropDataProxy managedObj)
	{
		if (nativeObj == null)
		{
			managedObj = null;
			return;
		}
		managedObj = new PipeFittingAndAccessoryPressureDropDataProxy(nativeObj, false);
	}
	/// <summary>
	/// Follows the same null rule as the other converters: with convParam null, a null proxy leaves
	/// *nativeObj unwritten.
	/// </summary>
	internal unsafe static void ManagedToNativePipeFittingPressureDropData(PipeFittingAndAccessoryPressureDropDataProxy managedObj, PipeFittingAndAccessoryPressureDropData** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIPipeFittingAndAccessoryPressureDropDataProxyTypeConverter.h", 72, "APIPipeFittingAndAccessoryPressureDropDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsPipeFittingAndAccessoryPressureDropData();
	}
	/// <summary>
	/// Calls the static create for the pipe fitting and accessory pressure-drop bridge.
	/// </summary>
	internal static void InitPipeFittingPressureDropBridge()
	{
		IPipeFittingAndAccessoryPressureDropServerBridgeCreator.create();
	}
	/// <summary>
	/// Repeats the create call of InitPipeFittingPressureDropBridge and returns h unchanged.
	/// </summary>
	internal unsafe static ah.IPipeFittingAndAccessoryPressureDropServerBridgeCreatorConstructor* InitPipeFittingPressureDropBridgeConstructor(ah.IPipeFittingAndAccessoryPressureDropServerBridgeCreatorConstructor* h)
	{
		IPipeFittingAndAccessoryPressureDropServerBridgeCreator.create();
		return h;
	}
	/// <summary>
	/// Wraps the pointer directly with owned false. A null pointer gives a null proxy, and no
	/// holder slot is involved.
	/// </summary>
	internal unsafe static void NativeToManagedPipePlumbingFixtureFlowData(PipePlumbingFixtureFlowData* nativeObj, ref PipePlumbingFixtureFlowDataProxy managedObj)
	{
		if (nativeObj == null)
		{
			managedObj = null;
			return;
		}
		managedObj = new PipePlumbingFixtureFlowDataProxy(nativeObj, false);
	}
	/// <summary>
	/// Plumbing fixture flow converter. A null proxy leads to a skipped write, a zeroed slot, or an
	/// exception, depending on convParam.
	/// </summary>
	internal unsafe static void ManagedToNativePipePlumbingFixtureFlowData(PipePlumbingFixtureFlowDataProxy managedObj, PipePlumbingFixtureFlowData** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIPipePlumbingFixtureFlowDataProxyTypeConverter.h", 72, "APIPipePlumbingFixtureFlowDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsPipePlumbingFixtureFlowData();
	}
	/// <summary>
	/// Calls the static create for the plumbing fixture flow bridge.
	/// </summary>
	internal static void InitPipePlumbingFixtureFlowBridge()
	{
		IPipePlumbingFixtureFlowServerBridgeCreator.create();
	}
	/// <summary>
	/// Calls the same create as InitPipePlumbingFixtureFlowBridge and returns h as given.
	/// </summary>
	internal unsafe static ah.IPipePlumbingFixtureFlowServerBridgeCreatorConstructor* InitPipePlumbingFixtureFlowBridgeConstructor(ah.IPipePlumbingFixtureFlowServerBridgeCreatorConstructor* h)
	{
		IPipePlumbingFixtureFlowServerBridgeCreator.create();
		return h;
	}
	/// <summary>
	/// Wraps nativeObj with owned false. Only a null pointer produces a null proxy.
	/// </summary>
	internal unsafe static void NativeToManagedPipePressureDropData(PipePressureDropData* nativeObj, ref PipePressureDropDataProxy managedObj)
	{
		if (nativeObj == null)
		{
			managedObj = null;
			return;
		}
		managedObj = new PipePressureDropDataProxy(nativeObj, false);
	}
	/// <summary>
	/// Pipe pressure-drop converter. A non-null proxy contributes
	/// getNativeObjectAsPipePressureDropData.
	/// </summary>
	internal unsafe static void ManagedToNativePipePressureDropData(PipePressureDropDataProxy managedObj, PipePressureDropData** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIPipePressureDropDataProxyTypeConverter.h", 72, "APIPipePressureDropDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsPipePressureDropData();
	}
	/// <summary>
	/// Calls the static create for the pipe pressure-drop bridge.
	/// </summary>
	internal static void InitPipePressureDropBridge()
	{
		IPipePressureDropServerBridgeCreator.create();
	}
	/// <summary>
	/// Calls the same create as InitPipePressureDropBridge and returns h without writing through
	/// it.
	/// </summary>
	internal unsafe static ah.IPipePressureDropServerBridgeCreatorConstructor* InitPipePressureDropBridgeConstructor(ah.IPipePressureDropServerBridgeCreatorConstructor* h)
	{
		IPipePressureDropServerBridgeCreator.create();
		return h;
	}
	/// <summary>
	/// Zeroes the first eight bytes at h and returns h, as ClearHandleBme does for its own type.
	/// </summary>
	internal unsafe static bmi* ClearHandleBmi(bmi* h)
	{
		*(long*)h = 0L;
		return h;
	}
	internal unsafe static object MEPAnalyticalConnectionProxy_MEPAnalyticalConnectionElement_Creator(MEPAnalyticalConnectionElement* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MEPAnalyticalConnectionProxy(pNativeObj, owned);
	}
	internal unsafe static object MEPAnalyticalConnectionTypeProxy_MEPAnalyticalConnectionElementType_Creator(MEPAnalyticalConnectionElementType* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MEPAnalyticalConnectionTypeProxy(pNativeObj, owned);
	}
	/// <summary>
	/// The proxy type name differs from the native type name. This creator is where a
	/// MEPAnalyticalDistributionNode pointer is wrapped as an ElectricalAnalyticalNodeProxy.
	/// </summary>
	internal unsafe static object ElectricalAnalyticalNodeProxy_MEPAnalyticalDistributionNode_Creator(MEPAnalyticalDistributionNode* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new ElectricalAnalyticalNodeProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Wraps an MEPAnalyticalLoop pointer in an MEPAnalyticalSystemProxy, forwarding owned as
	/// given.
	/// </summary>
	internal unsafe static object MEPAnalyticalSystemProxy_MEPAnalyticalLoop_Creator(MEPAnalyticalLoop* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MEPAnalyticalSystemProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Maps an MEPAnalyticalModelDataProxy to an MEPAnalyticalModelCell pointer. The null handling
	/// matches the other converters.
	/// </summary>
	internal unsafe static void ManagedToNativeAnalysisModelCell(MEPAnalyticalModelDataProxy managedObj, MEPAnalyticalModelCell** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIMEPAnalyticalModelCellProxyTypeConverter.h", 76, "APIMEPAnalyticalModelCellProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsMEPAnalyticalModelCell();
	}
	/// <summary>
	/// Analytical node converter. A non-null proxy contributes getNativeObjectAsMEPAnalyticalNode.
	/// </summary>
	internal unsafe static void ManagedToNativeAnalysisNode(MEPAnalyticalNodeProxy managedObj, MEPAnalyticalNode** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIMEPAnalyticalNodeProxyTypeConverter.h", 76, "APIMEPAnalyticalNodeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsMEPAnalyticalNode();
	}
	/// <summary>
	/// Analytical segment converter, with the same convParam-driven handling of a null proxy.
	/// </summary>
	internal unsafe static void ManagedToNativeAnalysisSegment(MEPAnalyticalSegmentProxy managedObj, MEPAnalyticalSegment** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIMEPAnalyticalSegmentProxyTypeConverter.h", 76, "APIMEPAnalyticalSegmentProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsMEPAnalyticalSegment();
	}
	/// <summary>
	/// Converts an MEPNetworkSegmentDataProxy to a NetworkSegmentData pointer. Without convParam, a
	/// null proxy leaves the slot untouched.
	/// </summary>
	internal unsafe static void ManagedToNativeNetworkSegmentData(MEPNetworkSegmentDataProxy managedObj, NetworkSegmentData** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APINetworkSegmentDataProxyTypeConverter.h", 76, "APINetworkSegmentDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsNetworkSegmentData();
	}
	/// <summary>
	/// Uses the same two-bit scheme as DeleteRodInfo: ugu always runs first, ugt handles the
	/// bit-4-clear release, and delete handles the bit-4-set release.
	/// </summary>
	internal unsafe static void* DeleteAnalysisModelCell(MEPAnalyticalModelCell* h, uint deleteFlags)
	{
		ugu(h);
		if ((deleteFlags & 1) != 0)
		{
			if ((deleteFlags & 4) == 0)
			{
				ugt(h);
			}
			else
			{
				delete(h, 80uL);
			}
		}
		return h;
	}
	/// <summary>
	/// The proxy is named for model data while the native type is a model cell. This creator links
	/// the two, forwarding owned unchanged.
	/// </summary>
	internal unsafe static object MEPAnalyticalModelDataProxy_MEPAnalyticalModelCell_Creator(MEPAnalyticalModelCell* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MEPAnalyticalModelDataProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Uses the two-bit scheme with ugv as cleanup and udb on the bit-4-clear path. Flags 0 run
	/// only ugv.
	/// </summary>
	internal unsafe static void* DeleteAnalysisNode(MEPAnalyticalNode* h, uint deleteFlags)
	{
		ugv(h);
		if ((deleteFlags & 1) != 0)
		{
			if ((deleteFlags & 4) == 0)
			{
				udb(h);
			}
			else
			{
				delete(h, 72uL);
			}
		}
		return h;
	}
	internal unsafe static object MEPAnalyticalNodeProxy_MEPAnalyticalNode_Creator(MEPAnalyticalNode* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MEPAnalyticalNodeProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Uses the two-bit scheme with ugw as cleanup and udf on the bit-4-clear path. Flags 5 end in
	/// delete.
	/// </summary>
	internal unsafe static void* DeleteAnalysisSegment(MEPAnalyticalSegment* h, uint deleteFlags)
	{
		ugw(h);
		if ((deleteFlags & 1) != 0)
		{
			if ((deleteFlags & 4) == 0)
			{
				udf(h);
			}
			else
			{
				delete(h, 128uL);
			}
		}
		return h;
	}
	internal unsafe static object MEPAnalyticalSegmentProxy_MEPAnalyticalSegment_Creator(MEPAnalyticalSegment* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MEPAnalyticalSegmentProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Moves the pointer out of the record and zeroes the slot, then builds the proxy with the
	/// one-argument constructor, as the route-end converter does.
	/// </summary>
	internal unsafe static void NativeToManagedCalculationServerInfo(NativeRecord020* nativeObj, ref MEPCalculationServerInfoProxy managedObj)
	{
		nuint address = (nuint)(*(long*)nativeObj);
		if (address == 0)
		{
			managedObj = null;
			return;
		}
		MEPCalculationServerInfo* takenObject = (MEPCalculationServerInfo*)address;
		*(long*)nativeObj = 0L;
		managedObj = new MEPCalculationServerInfoProxy(takenObject);
	}
	/// <summary>
	/// Calculation server info converter. Under Set_Null_On_Error a null proxy zeroes *nativeObj.
	/// Otherwise a null proxy throws, or, without convParam, is skipped.
	/// </summary>
	internal unsafe static void ManagedToNativeCalculationServerInfo(MEPCalculationServerInfoProxy managedObj, MEPCalculationServerInfo** nativeObj, ManagedProxyToNativeParameter convParam)
	{
		if (managedObj == null)
		{
			if (convParam != null)
			{
				if (convParam.Option == ManagedProxyToNativeOption.Set_Null_On_Error)
				{
					*(long*)nativeObj = 0L;
					return;
				}
				throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\inc\\APIMEPCalculationServerInfoProxyTypeConverter.h", 80, "APIMEPCalculationServerInfoProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
			}
			return;
		}
		*(long*)nativeObj = (long)managedObj.getNativeObjectAsMEPCalculationServerInfo();
	}
	/// <summary>
	/// vml runs first. Only with bit 1 set does h reach uda (bit 4 clear) or delete (bit 4 set).
	/// </summary>
	internal unsafe static void* DeleteCalculationServerInfo(MEPCalculationServerInfo* h, uint deleteFlags)
	{
		vml(h);
		if ((deleteFlags & 1) != 0)
		{
			if ((deleteFlags & 4) == 0)
			{
				uda(h);
			}
			else
			{
				delete(h, 32uL);
			}
		}
		return h;
	}
	internal unsafe static object MEPHiddenLineSettingsProxy_MEPHiddenLineSettingsElem_Creator(MEPHiddenLineSettingsElem* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MEPHiddenLineSettingsProxy(pNativeObj, owned);
	}
	internal unsafe static object MEPModelProxy_MEPModel_Creator(MEPModel* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MEPModelProxy(pNativeObj, owned);
	}
	/// <summary>
	/// Same shape as DeleteNetworkChangeService: ugy runs first, and bit 1 alone decides whether
	/// delete is called. Bit 4 is not consulted.
	/// </summary>
	internal unsafe static void* DeleteNetworkIterator(MEPNetworkIterator* h, uint deleteFlags)
	{
		ugy(h);
		if ((deleteFlags & 1) != 0)
		{
			delete(h, 192uL);
		}
		return h;
	}
	[SpecialName]
	internal unsafe static CurveLoopOpenFlagSettingAccessor* AssignCurveLoopOpenFlag(CurveLoopOpenFlagSettingAccessor* h, CurveLoopOpenFlagSettingAccessor* other)
	{
		return h;
	}
	/// <summary>
	/// Wraps an MEPSystemZoneData pointer in a SystemZoneDataProxy with the caller's owned flag.
	/// </summary>
	internal unsafe static object SystemZoneDataProxy_MEPSystemZoneData_Creator(MEPSystemZoneData* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new SystemZoneDataProxy(pNativeObj, owned);
	}
	internal unsafe static object SystemZoneElementTypeProxy_MEPSystemZoneElementType_Creator(MEPSystemZoneElementType* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new SystemZoneElementTypeProxy(pNativeObj, owned);
	}
	internal unsafe static object MechanicalEquipmentSetProxy_MechanicalEquipmentSet_Creator(MechanicalEquipmentSet* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		return new MechanicalEquipmentSetProxy(pNativeObj, owned);
	}
}
