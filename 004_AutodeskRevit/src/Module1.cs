/*
 * Connects managed proxy objects to native building-systems objects through a few families of
 * static helpers. Wrap and Creator helpers build a proxy around a native pointer. Take helpers
 * move the pointer held in a native record's first slot into a new proxy and clear that slot.
 * ToNative converters write a proxy's native pointer into a caller's slot, and throw or write zero
 * when the proxy is null. Destroy helpers run a cleanup call for the type and then, depending on
 * bits in deleteFlags, release the storage or keep it, and return the same pointer. Zero, Release
 * and Assign helpers work on single 64-bit handle slots and proxy links.
 */
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Analysis;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.Proxy.DB.Mechanical;
using Autodesk.Revit.Proxy.Exceptions;


internal partial class Module1
{
    /// <summary>
    /// A null native pointer gives a null proxy. Any other pointer is wrapped with false, in the
    /// constructor slot that the Creator helpers fill with their owned argument.
    /// </summary>
    internal static unsafe void WrapConnectionValidationWarning(ConnectionValidationWarning* nativeObj, ref ConnectionValidationWarningProxy managedObj)
    {
        // Both branches assign managedObj, so a proxy the caller passed in is always replaced,
        // even when the native pointer is null.
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            managedObj = new ConnectionValidationWarningProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// The first call always runs; deleteFlags then decides what happens to the storage. With bit 1 clear
    /// the object is destroyed in place and its 24 bytes are kept. With bit 1 set they are released
    /// too: by sized delete when bit 4 is set, otherwise by tyu. For example, deleteFlags = 5 takes the
    /// sized-delete path, deleteFlags = 1 takes the tyu path, and deleteFlags = 0 releases nothing.
    /// </summary>
    internal static unsafe void* DestroyNetworkSegmentId(NetworkSegmentId* h, uint deleteFlags)
    {
        // tzk runs before any flag is tested. The value returned is h itself, whether or not its
        // storage was released below.
        tzk(h);
        // Only bit 1 decides whether storage is released, and bit 4 matters only inside this
        // branch. So deleteFlags = 4 releases nothing, just as 0 does.
        if ((deleteFlags & 1u) != 0u)
        {
            if ((deleteFlags & 4u) == 0u)
            {
                tyu(h);
            }
            else
            {
                delete(h, 24UL);
            }
        }
        return h;
    }

    /// <summary>
    /// Forwards both arguments to ocg unchanged. Whatever proxy ends up in managedObj is decided
    /// there.
    /// </summary>
    internal static unsafe void WrapNetworkSegmentId(NetworkSegmentId* nativeObj, ref MEPNetworkSegmentIdProxy managedObj)
    {
        ocg(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Writes the native pointer behind managedObj into *nativeObj. A null proxy with a null
    /// convParam returns without writing, so *nativeObj keeps whatever the caller put there. A null
    /// proxy with AllowNull stores zero, and any other option throws.
    /// </summary>
    internal static unsafe void ConvertMepNetworkSegmentIdToNative(MEPNetworkSegmentIdProxy managedObj, NetworkSegmentId** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                // Any option other than AllowNull rejects a null proxy. The exception is built
                // from a fixed converter identifier plus the argument name and description taken
                // from convParam.
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APINetworkSegmentIdProxyTypeConverter.h", 80, "APINetworkSegmentIdProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = (NetworkSegmentId*)managedObj.getNativeObjectAsNetworkSegmentId();
        }
    }

    /// <summary>
    /// Runs tzl, then frees the 40-byte block only when bit 1 of deleteFlags is set. There is no
    /// bit-4 test and no alternate release call here. With deleteFlags = 0 the object is cleaned up
    /// but its storage stays allocated, and h is returned either way.
    /// </summary>
    internal static unsafe void* DestroyCriticalPathIterator(CriticalPathIterator* h, uint deleteFlags)
    {
        tzl(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 40UL);
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 48 bytes after tzn runs.
    /// </summary>
    internal static unsafe void* DestroyCriticalPathCollector(CriticalPathCollector* h, uint deleteFlags)
    {
        // tzn has to run before the delete, because the object's storage is gone once the delete
        // returns.
        tzn(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 48UL);
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 88 bytes after wjg runs.
    /// </summary>
    internal static unsafe void* DestroyDesignToFabricationConverter(DesignToFabricationConverter* h, uint deleteFlags)
    {
        // With deleteFlags = 1, wjg runs and 88 bytes are freed. With deleteFlags = 2 only wjg
        // runs, because bit 1 is clear.
        wjg(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 88UL);
        }
        return h;
    }

    /// <summary>
    /// Reads the record's first 64 bits as a pointer. A zero slot gives a null proxy and leaves the
    /// record untouched.
    /// </summary>
    internal static unsafe void TakeDuctFittingConnectorData(NativeRecord044* nativeObj, ref DuctFittingAndAccessoryConnectorDataProxy managedObj)
    {
        if ((*(long*)nativeObj) == 0L)
        {
            managedObj = null;
        }
        else
        {
            // The pointer is read out and the slot is cleared before the proxy is built with true,
            // so the record no longer refers to the object. A second call on the same record finds
            // zero and returns null.
            DuctFittingAndAccessoryConnectorData* takenObject = (DuctFittingAndAccessoryConnectorData*)(*(long*)nativeObj);
            *(long*)nativeObj = 0L;
            managedObj = new DuctFittingAndAccessoryConnectorDataProxy(takenObject, true);
        }
    }

    /// <summary>
    /// Null handling matches the other ToNative converters: throw unless AllowNull, write zero when
    /// it is allowed, and write nothing when convParam is null. A live proxy has its pointer cast
    /// to ESEntity* and stored.
    /// </summary>
    internal static unsafe void ConvertEntityToNative(EntityProxy managedObj, ESEntity** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\Foundation\UtilityAPI\inc\APIESEntityProxyTypeConverter.h", 67, "APIESEntityProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = (ESEntity*)managedObj.getNativeObjectAsESEntity();
        }
    }

    /// <summary>
    /// The null proxy is handled before the getter is reached, so getNativeObjectAsTrf is only
    /// called on a non-null proxy. Its result is cast to Trf* before being stored.
    /// </summary>
    internal static unsafe void ConvertTransformToNative(TransformProxy managedObj, Trf** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\Foundation\UtilityAPI\inc\APITrfProxyTypeConverter.h", 67, "APITrfProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = (Trf*)managedObj.getNativeObjectAsTrf();
        }
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 208 bytes after uaf runs.
    /// </summary>
    internal static unsafe void* DestroyDuctFittingConnectorData(DuctFittingAndAccessoryConnectorData* h, uint deleteFlags)
    {
        // uaf runs in every call. The returned pointer equals h in both branches, and after bit 1
        // triggers the delete it is only an address, no longer a live object.
        uaf(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 208UL);
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 96 bytes after uag runs.
    /// </summary>
    internal static unsafe void* DestroyDuctFittingData(DuctFittingAndAccessoryData* h, uint deleteFlags)
    {
        // For deleteFlags = 3, bit 1 is set, so uag runs and 96 bytes are freed. The extra bit 2
        // has no effect in this helper.
        uag(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 96UL);
        }
        return h;
    }

    /// <summary>
    /// Moves the pointer from the record's first slot into a new proxy built with true and clears
    /// the slot. An empty slot gives a null proxy.
    /// </summary>
    internal static unsafe void TakeDuctFittingData(NativeRecord045* nativeObj, ref DuctFittingAndAccessoryDataProxy managedObj)
    {
        if ((*(long*)nativeObj) == 0L)
        {
            managedObj = null;
        }
        else
        {
            // The pointer must be read before the slot is zeroed. In the reverse order the proxy
            // would be given a null pointer.
            DuctFittingAndAccessoryData* takenObject = (DuctFittingAndAccessoryData*)(*(long*)nativeObj);
            *(long*)nativeObj = 0L;
            managedObj = new DuctFittingAndAccessoryDataProxy(takenObject, true);
        }
    }

    /// <summary>
    /// Wraps with false and clears nothing, unlike the Take helpers. The caller's pointer is left
    /// as it was.
    /// </summary>
    internal static unsafe void WrapDuctFittingPressureDropItem(DuctFittingAndAccessoryPressureDropItem* nativeObj, ref DuctFittingAndAccessoryPressureDropItemProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            managedObj = new DuctFittingAndAccessoryPressureDropItemProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// Fills *nativeObj from the proxy's FamilyInstance pointer. When both managedObj and convParam
    /// are null, the method returns without touching the caller's slot.
    /// </summary>
    internal static unsafe void ConvertFamilyInstanceToNative(FamilyInstanceProxy managedObj, FamilyInstance** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\Family\FamilyDBAPI\inc\APIFamilyInstanceProxyTypeConverter.h", 76, "APIFamilyInstanceProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = (FamilyInstance*)managedObj.getNativeObjectAsFamilyInstance();
        }
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 40 bytes after uap runs.
    /// </summary>
    internal static unsafe void* DestroyDuctFittingPressureDropItem(DuctFittingAndAccessoryPressureDropItem* h, uint deleteFlags)
    {
        // uap runs first, then 40 bytes are freed when bit 1 is set. The byte count is fixed per
        // type in each destroy helper.
        uap(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 40UL);
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 56 bytes after uaq runs.
    /// </summary>
    internal static unsafe void* DestroyDuctFittingPressureDropData(DuctFittingAndAccessoryPressureDropData* h, uint deleteFlags)
    {
        // deleteFlags = 1 runs uaq and frees 56 bytes. deleteFlags = 0 runs uaq only.
        uaq(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 56UL);
        }
        return h;
    }

    /// <summary>
    /// Builds a non-owning-flag proxy (false) around a non-null pointer. A null pointer clears
    /// managedObj instead.
    /// </summary>
    internal static unsafe void WrapDuctFittingPressureDropData(DuctFittingAndAccessoryPressureDropData* nativeObj, ref DuctFittingAndAccessoryPressureDropDataProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            managedObj = new DuctFittingAndAccessoryPressureDropDataProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// The getter's result is stored without a cast, so it already has the
    /// DuctFittingAndAccessoryPressureDropData* type, unlike the converters that cast.
    /// </summary>
    internal static unsafe void ConvertDuctFittingPressureDropDataToNative(DuctFittingAndAccessoryPressureDropDataProxy managedObj, DuctFittingAndAccessoryPressureDropData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIDuctFittingAndAccessoryPressureDropDataProxyTypeConverter.h", 72, "APIDuctFittingAndAccessoryPressureDropDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsDuctFittingAndAccessoryPressureDropData();
        }
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 152 bytes after ubo runs.
    /// </summary>
    internal static unsafe void* DestroyDuctPressureDropData(DuctPressureDropData* h, uint deleteFlags)
    {
        // ubo runs in every call. The 152-byte block is freed only when bit 1 of deleteFlags is
        // set.
        ubo(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 152UL);
        }
        return h;
    }

    /// <summary>
    /// Same shape as the other Wrap helpers: null maps to null, and anything else is wrapped with
    /// false.
    /// </summary>
    internal static unsafe void WrapDuctPressureDropData(DuctPressureDropData* nativeObj, ref DuctPressureDropDataProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            managedObj = new DuctPressureDropDataProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// A null proxy throws unless convParam allows null. Otherwise the proxy's DuctPressureDropData
    /// pointer is stored directly.
    /// </summary>
    internal static unsafe void ConvertDuctPressureDropDataToNative(DuctPressureDropDataProxy managedObj, DuctPressureDropData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIDuctPressureDropDataProxyTypeConverter.h", 72, "APIDuctPressureDropDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsDuctPressureDropData();
        }
    }

    /// <summary>
    /// Passes owned through to the proxy unchanged. The bool is marshalled as a single byte (U1),
    /// so a native caller passes 0 or 1 in one byte rather than a four-byte BOOL.
    /// </summary>
    internal static unsafe object ElectricalAnalyticalLoadSetProxy_ElectricalAnalyticalLoadSet_Creator(ElectricalAnalyticalLoadSet* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ElectricalAnalyticalLoadSetProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Forwards both arguments to oeb unchanged. The resulting proxy is decided there.
    /// </summary>
    internal static unsafe void WrapElectricalDemandFactorValue(ElectricalDemandFactorValue* nativeObj, ref ElectricalDemandFactorValueProxy managedObj)
    {
        oeb(nativeObj, ref managedObj);
    }

    /// <summary>
    /// A null proxy throws, writes zero or writes nothing, depending on convParam. A live proxy
    /// stores its ElectricalDemandFactorValue pointer without a cast.
    /// </summary>
    internal static unsafe void ConvertDemandFactorValueToNative(ElectricalDemandFactorValueProxy managedObj, ElectricalDemandFactorValue** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIElectricalDemandFactorValueProxyTypeConverter.h", 80, "APIElectricalDemandFactorValueProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsElectricalDemandFactorValue();
        }
    }

    /// <summary>
    /// Returns the new proxy typed as object, with owned passed through as a one-byte bool.
    /// </summary>
    internal static unsafe object ElectricalDemandFactorDefinitionProxy_ElectricalDemandFactorDefinition_Creator(ElectricalDemandFactorDefinition* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ElectricalDemandFactorDefinitionProxy(pNativeObj, owned);
    }

    /// <summary>
    /// whj always runs. If bit 1 is set and bit 4 is clear, ubr releases the object. If bits 1 and
    /// 4 are both set, 24 bytes are freed by sized delete. For deleteFlags = 5 (binary 101) the
    /// sized path is taken; for 1 the ubr path is taken.
    /// </summary>
    internal static unsafe void* DestroyDemandFactorValue(ElectricalDemandFactorValue* h, uint deleteFlags)
    {
        whj(h);
        if ((deleteFlags & 1u) != 0u)
        {
            if ((deleteFlags & 4u) == 0u)
            {
                ubr(h);
            }
            else
            {
                delete(h, 24UL);
            }
        }
        return h;
    }

    /// <summary>
    /// Takes the pointer out of the record's first slot. A zero slot gives null and changes
    /// nothing.
    /// </summary>
    internal static unsafe void TakeDemandDetailsData(NativeRecord056* nativeObj, ref ElectricalDemandPowerCalculationDetailsDataProxy managedObj)
    {
        if ((*(long*)nativeObj) == 0L)
        {
            managedObj = null;
        }
        else
        {
            // Clearing the slot before the proxy is created with true leaves only the proxy
            // referring to the details object.
            ElectricalDemandPowerCalculationDetailsData* takenObject = (ElectricalDemandPowerCalculationDetailsData*)(*(long*)nativeObj);
            *(long*)nativeObj = 0L;
            managedObj = new ElectricalDemandPowerCalculationDetailsDataProxy(takenObject, true);
        }
    }

    /// <summary>
    /// Stores the proxy's RbsDistributionSysType pointer. A null proxy follows the usual rule:
    /// throw unless AllowNull, zero if allowed, no write if convParam is null.
    /// </summary>
    internal static unsafe void ConvertDistributionSysTypeToNative(DistributionSysTypeProxy managedObj, RbsDistributionSysType** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIRbsDistributionSysTypeProxyTypeConverter.h", 76, "APIRbsDistributionSysTypeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsRbsDistributionSysType();
        }
    }

    /// <summary>
    /// Creator with the same shape as the others: a proxy around the native equipment pointer, with
    /// owned passed through.
    /// </summary>
    internal static unsafe object ElectricalEquipmentProxy_ElectricalEquipment_Creator(ElectricalEquipment* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ElectricalEquipmentProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Returns a load-classification proxy typed as object. owned arrives as a single marshalled
    /// byte.
    /// </summary>
    internal static unsafe object ElectricalLoadClassificationProxy_ElectricalLoadClassification_Creator(ElectricalLoadClassification* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ElectricalLoadClassificationProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 96 bytes after ucg runs.
    /// </summary>
    internal static unsafe void* DestroyDemandDetailsData(ElectricalDemandPowerCalculationDetailsData* h, uint deleteFlags)
    {
        // ucg always runs. Only when bit 1 is set are the 96 bytes released.
        ucg(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 96UL);
        }
        return h;
    }

    /// <summary>
    /// Writes 64 bits of zero at h and returns h. Only the first eight bytes are touched, and
    /// nothing the slot pointed to is released.
    /// </summary>
    internal static unsafe NativeHandleSlot* ZeroNativeHandleSlot(NativeHandleSlot* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// uch always runs. With bit 1 set, uce releases the object when bit 4 is clear, and a 72-byte
    /// sized delete does it when bit 4 is set. deleteFlags = 4 releases nothing, because bit 1 is
    /// clear.
    /// </summary>
    internal static unsafe void* DestroyLoadClassificationsData(ElectricalLoadClassificationsData* h, uint deleteFlags)
    {
        uch(h);
        if ((deleteFlags & 1u) != 0u)
        {
            if ((deleteFlags & 4u) == 0u)
            {
                uce(h);
            }
            else
            {
                delete(h, 72UL);
            }
        }
        return h;
    }

    /// <summary>
    /// Wraps the classifications data with the caller's owned flag. No conversion or check is
    /// applied to the pointer.
    /// </summary>
    internal static unsafe object ElectricalLoadClassificationsDataProxy_ElectricalLoadClassificationsData_Creator(ElectricalLoadClassificationsData* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ElectricalLoadClassificationsDataProxy(pNativeObj, owned);
    }

    /// <summary>
    /// The proxy and native names differ here: an AreaBasedLoadTypeProxy is built around an
    /// ElectricalLoadZoneType pointer.
    /// </summary>
    internal static unsafe object AreaBasedLoadTypeProxy_ElectricalLoadZoneType_Creator(ElectricalLoadZoneType* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new AreaBasedLoadTypeProxy(pNativeObj, owned);
    }

    /// <summary>
    /// tws always runs. With deleteFlags = 1 the release goes through twe, and with 5 a 128-byte
    /// sized delete is used instead.
    /// </summary>
    internal static unsafe void* DestroyPerPhaseData(ElectricalPerPhaseData* h, uint deleteFlags)
    {
        tws(h);
        if ((deleteFlags & 1u) != 0u)
        {
            if ((deleteFlags & 4u) == 0u)
            {
                twe(h);
            }
            else
            {
                delete(h, 128UL);
            }
        }
        return h;
    }

    /// <summary>
    /// Creator for the settings proxy, passing the pointer and owned through.
    /// </summary>
    internal static unsafe object ElectricalSettingProxy_ElectricalSetting_Creator(ElectricalSetting* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new ElectricalSettingProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 56 bytes after wei runs.
    /// </summary>
    internal static unsafe void* DestroyAncillaryUsage(FabricationAncillaryUsage* h, uint deleteFlags)
    {
        // wei runs, then 56 bytes are freed if bit 1 is set. There is no bit-4 path.
        wei(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 56UL);
        }
        return h;
    }

    /// <summary>
    /// Unlike the other Take helpers, this one builds the proxy from the pointer alone, with no
    /// bool argument. The slot is still cleared first.
    /// </summary>
    internal static unsafe void TakeAncillaryUsage(NativeRecord069* nativeObj, ref FabricationAncillaryUsageProxy managedObj)
    {
        if ((*(long*)nativeObj) == 0L)
        {
            managedObj = null;
        }
        else
        {
            FabricationAncillaryUsage* takenObject = (FabricationAncillaryUsage*)(*(long*)nativeObj);
            *(long*)nativeObj = 0L;
            managedObj = new FabricationAncillaryUsageProxy(takenObject);
        }
    }

    /// <summary>
    /// Stores the configuration-info pointer without a cast. A null proxy is rejected unless
    /// convParam permits null.
    /// </summary>
    internal static unsafe void ConvertFabricationConfigurationInfoToNative(FabricationConfigurationInfoProxy managedObj, FabricationConfigurationInfo** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIFabricationConfigurationInfoProxyTypeConverter.h", 76, "APIFabricationConfigurationInfoProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsFabricationConfigurationInfo();
        }
    }

    /// <summary>
    /// Returns a configuration-info proxy with the caller's owned flag.
    /// </summary>
    internal static unsafe object FabricationConfigurationInfoProxy_FabricationConfigurationInfo_Creator(FabricationConfigurationInfo* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new FabricationConfigurationInfoProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Moves the item-file pointer out of the record, clears the slot, and builds the proxy with
    /// true.
    /// </summary>
    internal static unsafe void TakeFabricationItemFile(NativeRecord074* nativeObj, ref FabricationItemFileProxy managedObj)
    {
        if ((*(long*)nativeObj) == 0L)
        {
            managedObj = null;
        }
        else
        {
            FabricationItemFile* takenObject = (FabricationItemFile*)(*(long*)nativeObj);
            *(long*)nativeObj = 0L;
            managedObj = new FabricationItemFileProxy(takenObject, true);
        }
    }

    /// <summary>
    /// Counterpart of TakeFabricationItemFile. It takes a bare pointer, clears nothing, and passes
    /// false.
    /// </summary>
    internal static unsafe void WrapFabricationItemFile(FabricationItemFile* nativeObj, ref FabricationItemFileProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            managedObj = new FabricationItemFileProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// Writes the proxy's item-file pointer. A null proxy writes zero only under AllowNull.
    /// </summary>
    internal static unsafe void ConvertFabricationItemFileToNative(FabricationItemFileProxy managedObj, FabricationItemFile** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIFabricationItemFileProxyTypeConverter.h", 72, "APIFabricationItemFileProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsFabricationItemFile();
        }
    }

    /// <summary>
    /// Same take-and-clear sequence as the item-file helper, applied to a folder record.
    /// </summary>
    internal static unsafe void TakeFabricationItemFolder(NativeRecord075* nativeObj, ref FabricationItemFolderProxy managedObj)
    {
        if ((*(long*)nativeObj) == 0L)
        {
            managedObj = null;
        }
        else
        {
            FabricationItemFolder* takenObject = (FabricationItemFolder*)(*(long*)nativeObj);
            *(long*)nativeObj = 0L;
            managedObj = new FabricationItemFolderProxy(takenObject, true);
        }
    }

    /// <summary>
    /// Wraps a folder pointer with false. A null pointer gives a null proxy.
    /// </summary>
    internal static unsafe void WrapFabricationItemFolder(FabricationItemFolder* nativeObj, ref FabricationItemFolderProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            managedObj = new FabricationItemFolderProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// Casts the handle to ProxyLink* and passes it to tsw. This helper,
    /// ReleaseFabricationLinkTarget and ReleaseFabricationPartLink all share tsw, each from a
    /// different handle type.
    /// </summary>
    internal static unsafe void ReleaseFabricationLinkHandle(NativeProxyLinkA* h)
    {
        tsw((ProxyLink*)h);
    }

    internal static unsafe void ReleaseFabricationLinkTarget(NativeProxyLinkB* h)
    {
        tsw((ProxyLink*)h);
    }

    /// <summary>
    /// Passes both links, cast to NativeProxyLinkA*, to pbk and returns h, like an assignment that
    /// returns its left side.
    /// </summary>
    internal static unsafe NativeProxyLinkB* AssignProxyLink(NativeProxyLinkB* h, NativeProxyLinkB* other)
    {
        pbk((NativeProxyLinkA*)h, (NativeProxyLinkA*)other);
        return h;
    }

    internal static unsafe void ReleaseFabricationPartLink(NativeFabricationPartLink* h)
    {
        tsw((ProxyLink*)h);
    }

    /// <summary>
    /// The getter result is cast to FabricationPart* before being stored.
    /// </summary>
    internal static unsafe void ConvertFabricationPartToNative(FabricationPartProxy managedObj, FabricationPart** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIFabricationPartProxyTypeConverter.h", 76, "APIFabricationPartProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = (FabricationPart*)managedObj.getNativeObjectAsFabricationPart();
        }
    }

    /// <summary>
    /// Clears the record's slot after reading it, so the service proxy built with true is the only
    /// holder left.
    /// </summary>
    internal static unsafe void TakeFabricationService(NativeRecord084* nativeObj, ref FabricationServiceProxy managedObj)
    {
        if ((*(long*)nativeObj) == 0L)
        {
            managedObj = null;
        }
        else
        {
            FabricationService* takenObject = (FabricationService*)(*(long*)nativeObj);
            *(long*)nativeObj = 0L;
            managedObj = new FabricationServiceProxy(takenObject, true);
        }
    }

    /// <summary>
    /// Casts the proxy's service pointer and stores it. Null handling depends on convParam as in
    /// the other converters.
    /// </summary>
    internal static unsafe void ConvertFabricationServiceToNative(FabricationServiceProxy managedObj, FabricationService** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIFabricationServiceProxyTypeConverter.h", 72, "APIFabricationServiceProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = (FabricationService*)managedObj.getNativeObjectAsFabricationService();
        }
    }

    /// <summary>
    /// Wraps reload swap-out info with false. There is no slot to clear.
    /// </summary>
    internal static unsafe void WrapReloadSwapOutInfo(ReloadSwapOutInfo* nativeObj, ref ReloadSwapOutInfoProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            managedObj = new ReloadSwapOutInfoProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// wed always runs. Bit 1 with bit 4 clear releases the object through tyf, and bits 1 and 4
    /// together free 152 bytes by sized delete.
    /// </summary>
    internal static unsafe void* DestroyFabricationConfigurationInfo(FabricationConfigurationInfo* h, uint deleteFlags)
    {
        wed(h);
        if ((deleteFlags & 1u) != 0u)
        {
            if ((deleteFlags & 4u) == 0u)
            {
                tyf(h);
            }
            else
            {
                delete(h, 152UL);
            }
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 32 bytes after ucp runs.
    /// </summary>
    internal static unsafe void* DestroyConnectionValidationWarning(ConnectionValidationWarning* h, uint deleteFlags)
    {
        // ucp runs, then 32 bytes are freed only when bit 1 is set.
        ucp(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 32UL);
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 24 bytes after ucq runs.
    /// </summary>
    internal static unsafe void* DestroyConnectionValidationInfo(ConnectionValidationInfo* h, uint deleteFlags)
    {
        // ucq cleans up the object. deleteFlags = 1 also frees its 24 bytes.
        ucq(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 24UL);
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 32 bytes after ucr runs.
    /// </summary>
    internal static unsafe void* DestroyFabricationVersionInfo(FabricationVersionInfo* h, uint deleteFlags)
    {
        // ucr always runs. The 32-byte release depends on bit 1 alone.
        ucr(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 32UL);
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 40 bytes after ucs runs.
    /// </summary>
    internal static unsafe void* DestroyReloadSwapOutInfo(ReloadSwapOutInfo* h, uint deleteFlags)
    {
        // ucs runs, then 40 bytes are freed if bit 1 is set. The result is h in both cases.
        ucs(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 40UL);
        }
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags releases 80 bytes after wde runs.
    /// </summary>
    internal static unsafe void* DestroyConfigurationReloadInfo(ConfigurationReloadInfo* h, uint deleteFlags)
    {
        // wde runs, then deleteFlags bit 1 frees 80 bytes.
        wde(h);
        if ((deleteFlags & 1u) != 0u)
        {
            delete(h, 80UL);
        }
        return h;
    }

    /// <summary>
    /// Zeroes the first 64 bits at h and returns h. Anything the handle referred to is not
    /// released.
    /// </summary>
    internal static unsafe NativeLinkHandleA* ZeroLinkHandleA(NativeLinkHandleA* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Same zeroing as ZeroLinkHandleA, for the second handle type.
    /// </summary>
    internal static unsafe NativeLinkHandleB* ZeroLinkHandleB(NativeLinkHandleB* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Clears the raw handle's first eight bytes and hands back the same pointer.
    /// </summary>
    internal static unsafe NativeRawHandle* ZeroRawHandle(NativeRawHandle* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Wraps a native configuration with the given owned flag.
    /// </summary>
    internal static unsafe object FabricationConfigurationProxy_FabricationConfiguration_Creator(FabricationConfiguration* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new FabricationConfigurationProxy(pNativeObj, owned);
    }

    /// <summary>
    /// vzl always runs. With bit 1 set, ucj releases the object if bit 4 is clear, and a 104-byte
    /// sized delete does it if bit 4 is set. For example, deleteFlags = 5 takes the sized delete.
    /// </summary>
    internal static unsafe void* DestroyFabricationDim(FabricationDim* h, uint deleteFlags)
    {
        vzl(h);
        if ((deleteFlags & 1u) != 0u)
        {
            if ((deleteFlags & 4u) == 0u)
            {
                ucj(h);
            }
            else
            {
                delete(h, 104UL);
            }
        }
        return h;
    }

    /// <summary>
    /// The proxy type is FabricationDimensionDefinitionProxy, but the native type is
    /// FabricationDim. The getter result is cast to FabricationDim*.
    /// </summary>
    internal static unsafe void ConvertFabricationDimensionToNative(FabricationDimensionDefinitionProxy managedObj, FabricationDim** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\BuildingSystems\BuildingSystemsDBAPI\inc\APIFabricationDimProxyTypeConverter.h", 76, "APIFabricationDimProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = (FabricationDim*)managedObj.getNativeObjectAsFabricationDim();
        }
    }

    /// <summary>
    /// Builds the dimension-definition proxy around a FabricationDim pointer with owned passed
    /// through.
    /// </summary>
    internal static unsafe object FabricationDimensionDefinitionProxy_FabricationDim_Creator(FabricationDim* pNativeObj, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        return new FabricationDimensionDefinitionProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Casts the proxy's connector pointer and stores it. A null proxy throws unless convParam
    /// allows null.
    /// </summary>
    internal static unsafe void ConvertConnectorToNative(ConnectorProxy managedObj, Connector** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam != null)
            {
                if (convParam.Option != ManagedProxyToNativeOption.AllowNull)
                {
                    throw new ArgumentNullExceptionProxy(new FunctionIdProxy(@"F:\Ship\2026_px64\Source\Revit\RevitDBAPI\inc\APIConnectorProxyTypeConverter.h", 76, "APIConnectorProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
                }
                *(long*)nativeObj = 0L;
            }
        }
        else
        {
            *nativeObj = (Connector*)managedObj.getNativeObjectAsConnector();
        }
    }

    /// <summary>
    /// ucv always runs. Bit 1 with bit 4 clear releases the object through ucu, and both bits
    /// together free 96 bytes. deleteFlags = 0 leaves the storage allocated.
    /// </summary>
    internal static unsafe void* DestroyFabricationHostedInfo(FabricationHostedInfo* h, uint deleteFlags)
    {
        ucv(h);
        if ((deleteFlags & 1u) != 0u)
        {
            if ((deleteFlags & 4u) == 0u)
            {
                ucu(h);
            }
            else
            {
                delete(h, 96UL);
            }
        }
        return h;
    }
}
