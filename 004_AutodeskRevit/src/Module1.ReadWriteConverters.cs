/*
 * Converts values between native memory and the managed proxy types of the MEP analysis,
 * electrical, mechanical and plumbing namespaces, with one static method per type and direction.
 * Enum converters copy a 4-byte integer across with a cast in either direction. Object, set and
 * list converters add no logic and pass their arguments to short-named helpers: a native pointer
 * and a ref proxy for reads, or the proxy, a native pointer (or pointer-to-pointer) and a
 * ManagedProxyToNativeParameter for ToNative and Write conversions. The IsNull and OrNull members
 * treat a native record whose first 8 bytes are zero as absent. None of the shown methods keeps
 * state; each call works only on its own arguments.
 */
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;

internal static unsafe partial class Module1
{
    /// <summary>
    /// The proxy arrives by ref but is passed on by value, so nothing in this wrapper can reassign
    /// the caller's variable. The native pointer-to-pointer and convParam go to
    /// ManagedToNativeAnalysisNode unchanged, and a null proxy is not checked here.
    /// </summary>
    internal static unsafe void ToNativeMepAnalyticalNode(ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalNodeProxy managedObj, MEPAnalyticalNode** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ManagedToNativeAnalysisNode(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Reads exactly 4 bytes at nativeObj as an int, whatever the native enum's declared size, then
    /// casts. The cast does not check that the number names a proxy member, so an unknown native
    /// value such as 99 arrives as (MEPAnalyticalSegmentTypeProxy)99 instead of failing. nativeObj
    /// must point to at least 4 readable bytes.
    /// </summary>
    internal static unsafe void ReadMepAnalyticalSegmentType(MEPAnalyticalSegmentType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalSegmentTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalSegmentTypeProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// Uses the same 4-byte copy as the other enum reads: a native value of 2 becomes
    /// SegmentOverrideTypeProxy value 2. The mapping is correct only while both enums keep matching
    /// numeric values.
    /// </summary>
    internal static unsafe void ReadSegmentOverrideType(SegmentOverrideType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.SegmentOverrideTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.SegmentOverrideTypeProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// This is a numeric cast with no lookup table, so a reordered member on either side silently
    /// changes meaning.
    /// </summary>
    internal static unsafe void ReadFlowPositionCharacteristic(FlowPositionCharacteristic.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.FlowPositionCharacteristicProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.FlowPositionCharacteristicProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReadFlowConvergenceCharacteristic(FlowConvergenceCharacteristic.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.FlowConvergenceCharacteristicProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.FlowConvergenceCharacteristicProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReadFlowTransitionCharacteristic(FlowTransitionCharacteristic.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.FlowTransitionCharacteristicProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.FlowTransitionCharacteristicProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// Passes the proxy by value, with the native cell pointer-to-pointer and convParam, to
    /// ManagedToNativeAnalysisModelCell. Like the other ToNative wrappers, it performs no null or
    /// validity check of its own.
    /// </summary>
    internal static unsafe void ToNativeMepAnalyticalModelData(ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalModelDataProxy managedObj, MEPAnalyticalModelCell** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ManagedToNativeAnalysisModelCell(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// The write direction of the enum copy. The proxy's numeric value is stored as a 4-byte int at
    /// nativeObj, overwriting what was there. convParam is never read, and a proxy value outside
    /// the native range is stored unchanged.
    /// </summary>
    internal static unsafe void WriteSegmentOverrideType(ref Autodesk.Revit.Proxy.DB.Analysis.SegmentOverrideTypeProxy managedObj, SegmentOverrideType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Returns true when the record's first 8 bytes, read as one long, are zero. The MarshalAs
    /// attribute makes the bool cross to native code as a single byte instead of the default 4-byte
    /// form. The second pointer is never read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullNativeHandle(NativeRecord020* x, void* unused)
    {
        // Only the first 8 bytes are tested, so a record with nonzero data after them still counts
        // as null.
        return *(long*)x == 0L;
    }

    /// <summary>
    /// The external server interface goes by value to oor, together with the native
    /// pointer-to-pointer and convParam.
    /// </summary>
    internal static unsafe void ToNativeExternalServer(ref Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase managedObj, IExternalServer** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        oor(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ToNativeMepCalculationServerInfo(ref Autodesk.Revit.Proxy.DB.MEPCalculationServerInfoProxy managedObj, MEPCalculationServerInfo** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ManagedToNativeCalculationServerInfo(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// This is a null-aware read. If the record's first 8 bytes are zero, the caller's proxy is set
    /// to null and no helper runs; otherwise NativeToManagedCalculationServerInfo fills it. It uses
    /// the same zero test as IsNullNativeHandle on the same NativeRecord020 type, so the two agree
    /// on which records are absent.
    /// </summary>
    internal static unsafe void ReadMepCalculationServerInfoOrNull(NativeRecord020* nativeObj, ref Autodesk.Revit.Proxy.DB.MEPCalculationServerInfoProxy managedObj)
    {
        // The test dereferences nativeObj, so the pointer itself must be valid and cover 8 bytes
        // even when the record is meant to be empty.
        if (*(long*)nativeObj == 0L)
        {
            // Any proxy the caller passed in is discarded here.
            managedObj = null;
        }
        else
        {
            NativeToManagedCalculationServerInfo(nativeObj, ref managedObj);
        }
    }

    /// <summary>
    /// The ref proxy goes straight to oox, so whatever oox assigns lands in the caller's variable.
    /// </summary>
    internal static unsafe void ReadMepHiddenLineSettings(MEPHiddenLineSettingsElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MEPHiddenLineSettingsProxy managedObj)
    {
        oox(nativeObj, ref managedObj);
    }

    /// <summary>
    /// h is declared but never assigned. C# accepts this only for a struct with no fields, so h
    /// carries no data and only its type, _api_proxytype_tag_set, reaches rlo along with the native
    /// block and the ref set.
    /// </summary>
    internal static unsafe void ReadElectricalSystemSet(ImplBlock815* nativeObj, ref System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.Electrical.ElectricalSystemProxy> managedObj)
    {
        _api_proxytype_tag_set h;
        rlo(nativeObj, ref managedObj, h);
    }

    /// <summary>
    /// This is a pass-through to odh with the native instance pointer and the caller's ref proxy.
    /// </summary>
    internal static unsafe void ReadFamilyInstance(FamilyInstance* nativeObj, ref Autodesk.Revit.Proxy.DB.FamilyInstanceProxy managedObj)
    {
        odh(nativeObj, ref managedObj);
    }

    internal static unsafe void ToNativeMepAnalyticalSegment(ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalSegmentProxy managedObj, MEPAnalyticalSegment** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ManagedToNativeAnalysisSegment(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Stores the system classification enum as a 4-byte int with convParam unused. For example,
    /// proxy value 5 lands as native value 5.
    /// </summary>
    internal static unsafe void WriteMepSystemClassification(ref Autodesk.Revit.Proxy.DB.MEPSystemClassificationProxy managedObj, SystemClassification.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// This is a pass-through to opi; any null handling of the native zone data is left to that
    /// helper.
    /// </summary>
    internal static unsafe void ReadSystemZoneData(MEPSystemZoneData* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.SystemZoneDataProxy managedObj)
    {
        opi(nativeObj, ref managedObj);
    }

    /// <summary>
    /// A native zone definition value becomes the proxy value with the same number, unchecked.
    /// </summary>
    internal static unsafe void ReadZoneGeometricDefinition(ZoneGeometricDefinition.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.ZoneGeometricDefinitionProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.ZoneGeometricDefinitionProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// This is a pass-through to opl for the zone element type.
    /// </summary>
    internal static unsafe void ReadSystemZoneElementType(MEPSystemZoneElementType* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.SystemZoneElementTypeProxy managedObj)
    {
        opl(nativeObj, ref managedObj);
    }

    /// <summary>
    /// This is a 4-byte enum read with the same matching-number rule as the other enum reads.
    /// </summary>
    internal static unsafe void ReadEquipmentClassification(EquipmentClassification.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.EquipmentClassificationProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Mechanical.EquipmentClassificationProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// This is a pass-through to opo; the set arrives as a single native object, not through a
    /// tagged set helper.
    /// </summary>
    internal static unsafe void ReadMechanicalEquipmentSet(MechanicalEquipmentSet* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MechanicalEquipmentSetProxy managedObj)
    {
        opo(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadMechanicalEquipmentSetType(MechanicalEquipmentSetType* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MechanicalEquipmentSetTypeProxy managedObj)
    {
        opr(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The tag local h is never assigned, and only its set tag type reaches rhb. The caller's
    /// collection is passed through by ref, so rhb, not this wrapper, decides whether that variable
    /// changes. ImplBlock805 is a single pointer here, unlike the pointer-to-pointer used for
    /// single objects.
    /// </summary>
    internal static unsafe void ToNativeElementIdCollection(ref System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.ElementIdProxy> managedObj, ImplBlock805* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        _api_proxytype_tag_set h;
        rhb(ref managedObj, nativeObj, convParam, h);
    }

    /// <summary>
    /// This is the read direction over the same ImplBlock805 layout, through rgr with the same set
    /// tag. Together with ToNativeElementIdCollection it covers both directions for element id
    /// collections.
    /// </summary>
    internal static unsafe void ReadElementIdCollection(ImplBlock805* nativeObj, ref System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.ElementIdProxy> managedObj)
    {
        _api_proxytype_tag_set h;
        rgr(nativeObj, ref managedObj, h);
    }

    /// <summary>
    /// This is a pass-through to ManagedToNativeNetworkSegmentData with the proxy by value.
    /// </summary>
    internal static unsafe void ToNativeNetworkSegmentData(ref Autodesk.Revit.Proxy.DB.Analysis.MEPNetworkSegmentDataProxy managedObj, NetworkSegmentData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ManagedToNativeNetworkSegmentData(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// This is a 4-byte enum read; an unknown native flow state number is carried over as is.
    /// </summary>
    internal static unsafe void ReadPipeFlowState(PipeFlowState.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowStateProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowStateProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReadPanelScheduleType(PanelScheduleType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTypeProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReadPanelConfiguration(PanelConfiguration.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelConfigurationProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.PanelConfigurationProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// This reads the phase load type; WritePanelSchedulePhaseLoadType below is its inverse, and
    /// both use the same raw number.
    /// </summary>
    internal static unsafe void ReadPanelSchedulePhaseLoadType(PanelSchedulePhaseLoadType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelSchedulePhaseLoadTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.PanelSchedulePhaseLoadTypeProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// This is a 4-byte write with convParam unused.
    /// </summary>
    internal static unsafe void WriteSectionType(ref Autodesk.Revit.Proxy.DB.SectionTypeProxy managedObj, SectionType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void WritePanelSchedulePhaseLoadType(ref Autodesk.Revit.Proxy.DB.Electrical.PanelSchedulePhaseLoadTypeProxy managedObj, PanelSchedulePhaseLoadType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// The view proxy goes by value to oqg with the native view pointer-to-pointer.
    /// </summary>
    internal static unsafe void ToNativeView(ref Autodesk.Revit.Proxy.DB.ViewProxy managedObj, DBView** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        oqg(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ReadPanelScheduleSheetInstance(PanelScheduleSheetInstance* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleSheetInstanceProxy managedObj)
    {
        oqh(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadPanelScheduleView(PanelScheduleView* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleViewProxy managedObj)
    {
        oqi(nativeObj, ref managedObj);
    }

    internal static unsafe void WritePanelScheduleType(ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTypeProxy managedObj, PanelScheduleType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void WritePanelConfiguration(ref Autodesk.Revit.Proxy.DB.Electrical.PanelConfigurationProxy managedObj, PanelConfiguration.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Together with ToNativePanelScheduleTemplate, this covers both directions for templates,
    /// through oql and oqm.
    /// </summary>
    internal static unsafe void ReadPanelScheduleTemplate(PanelScheduleTemplate* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTemplateProxy managedObj)
    {
        oql(nativeObj, ref managedObj);
    }

    internal static unsafe void ToNativePanelScheduleTemplate(ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTemplateProxy managedObj, PanelScheduleTemplate** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        oqm(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Panel schedule data converts both ways, through oqb here and oqa in ReadPanelScheduleData.
    /// </summary>
    internal static unsafe void ToNativePanelScheduleData(ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleDataProxy managedObj, PanelScheduleData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        oqb(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ReadPanelScheduleData(PanelScheduleData* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleDataProxy managedObj)
    {
        oqa(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadTableSectionData(TableSectionData* nativeObj, ref Autodesk.Revit.Proxy.DB.TableSectionDataProxy managedObj)
    {
        oqp(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadElectricalSystem(RbsElectricalSystem* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalSystemProxy managedObj)
    {
        opa(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Applies the same zero test on the first 8 bytes as IsNullNativeHandle, here for
    /// NativeRecord0552, with the bool marshalled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullNativeRecord(NativeRecord0552* x, void* unused)
    {
        return *(long*)x == 0L;
    }

    /// <summary>
    /// This call passes the tag type _api_proxytype_tag_ownerarr, while the other list reads pass
    /// _api_proxytype_tag_arr. As elsewhere, h is never assigned, and only its type reaches rmf.
    /// </summary>
    internal static unsafe void ReadPipeFittingConnectorList(NativePipeFittingConnectorArray* nativeObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryConnectorDataProxy> managedObj)
    {
        _api_proxytype_tag_ownerarr h;
        rmf(nativeObj, ref managedObj, h);
    }

    /// <summary>
    /// Applies the zero test to NativeRecord0562, the same type ReadPipeFittingAndAccessoryOrNull
    /// checks, so both agree on which records are absent.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullNativeFitting(NativeRecord0562* x, void* unused)
    {
        return *(long*)x == 0L;
    }

    /// <summary>
    /// Sets the proxy to null when the first 8 bytes are zero; otherwise oqx fills it. A non-null
    /// caller value is overwritten on the null path.
    /// </summary>
    internal static unsafe void ReadPipeFittingAndAccessoryOrNull(NativeRecord0562* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy managedObj)
    {
        if (*(long*)nativeObj == 0L)
        {
            managedObj = null;
        }
        else
        {
            oqx(nativeObj, ref managedObj);
        }
    }

    /// <summary>
    /// This is a list read with the plain array tag; h again carries only its type into rmh.
    /// </summary>
    internal static unsafe void ReadPipeFittingPressureDropList(NativePipeFittingPressureDropArray* nativeObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryPressureDropItemProxy> managedObj)
    {
        _api_proxytype_tag_arr h;
        rmh(nativeObj, ref managedObj, h);
    }

    internal static unsafe void ReadPipeFlowConfigurationType(PipeFlowConfigurationType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowConfigurationTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowConfigurationTypeProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReadFlowConversionMode(FlowConversionMode.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.FlowConversionModeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Plumbing.FlowConversionModeProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// Writes the pipe flow state as a 4-byte int; ReadPipeFlowState reads it back with the same
    /// number.
    /// </summary>
    internal static unsafe void WritePipeFlowState(ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowStateProxy managedObj, PipeFlowState.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// This is the set-tagged write of MEP sizes into an ImplBlock817. ReadMepSizeSet uses the same
    /// block type in the other direction.
    /// </summary>
    internal static unsafe void ToNativeMepSizeSet(ref System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.MEPSizeProxy> managedObj, ImplBlock817* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        _api_proxytype_tag_set h;
        rml(ref managedObj, nativeObj, convParam, h);
    }

    internal static unsafe void ReadPipeSegment(PipeSegment* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeSegmentProxy managedObj)
    {
        org(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadPrimarySizeCriterion(PrimarySizeCriterion* nativeObj, ref Autodesk.Revit.Proxy.DB.PrimarySizeCriterionProxy managedObj)
    {
        orm(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadCableSize(RbsCableSize* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CableSizeProxy managedObj)
    {
        orq(nativeObj, ref managedObj);
    }

    /// <summary>
    /// This is an array-tagged list read through rmm. ReadCableSize handles single elements through
    /// a different helper, orq.
    /// </summary>
    internal static unsafe void ReadCableSizeList(NativeCableSizeArray* nativeObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.Electrical.CableSizeProxy> managedObj)
    {
        _api_proxytype_tag_arr h;
        rmm(nativeObj, ref managedObj, h);
    }

    /// <summary>
    /// This enum pair reads and writes the same 4 bytes: a native 1 becomes proxy 1 and is written
    /// back as 1.
    /// </summary>
    internal static unsafe void ReadCoreType(CoreType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CoreTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.CoreTypeProxy)(*(int*)nativeObj);
    }

    internal static unsafe void WriteCoreType(ref Autodesk.Revit.Proxy.DB.Electrical.CoreTypeProxy managedObj, CoreType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ReadCableType(RbsCableType* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CableTypeProxy managedObj)
    {
        orv(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadConductorMaterial(RbsConductorMaterial* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ConductorMaterialProxy managedObj)
    {
        osb(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The conductor material, temperature rating, insulation material and conductor size lists all
    /// follow this shape: an unassigned array tag plus a helper taking the native array and the ref
    /// list.
    /// </summary>
    internal static unsafe void ReadConductorMaterialList(NativeConductorMaterialArray* nativeObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.Electrical.ConductorMaterialProxy> managedObj)
    {
        _api_proxytype_tag_arr h;
        rmp(nativeObj, ref managedObj, h);
    }

    internal static unsafe void ReadTemperatureRating(RbsConductorTemperatureRating* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.TemperatureRatingProxy managedObj)
    {
        ose(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadTemperatureRatingList(NativeTemperatureRatingArray* nativeObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.Electrical.TemperatureRatingProxy> managedObj)
    {
        _api_proxytype_tag_arr h;
        rmq(nativeObj, ref managedObj, h);
    }

    internal static unsafe void ReadInsulationMaterial(RbsConductorInsulationMaterial* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.InsulationMaterialProxy managedObj)
    {
        ory(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadInsulationMaterialList(NativeInsulationMaterialArray* nativeObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.Electrical.InsulationMaterialProxy> managedObj)
    {
        _api_proxytype_tag_arr h;
        rmr(nativeObj, ref managedObj, h);
    }

    internal static unsafe void ReadConductorSize(RbsConductorSize* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ConductorSizeProxy managedObj)
    {
        osl(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadConductorSizeList(NativeConductorSizeArray* nativeObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.Electrical.ConductorSizeProxy> managedObj)
    {
        _api_proxytype_tag_arr h;
        rms(nativeObj, ref managedObj, h);
    }

    /// <summary>
    /// This is a pass-through to osq for the settings element.
    /// </summary>
    internal static unsafe void ReadConductorSizesSetting(RbsConductorSizesElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ConductorSizesSettingProxy managedObj)
    {
        osq(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadRoutingPreferenceManager(RoutingPreferenceManager* nativeObj, ref Autodesk.Revit.Proxy.DB.RoutingPreferenceManagerProxy managedObj)
    {
        osx(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Phase line values cross unchanged in both directions, here and in WriteElectricalPhaseLine.
    /// </summary>
    internal static unsafe void ReadElectricalPhaseLine(ElectricalPhaseLine.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalPhaseLineProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.ElectricalPhaseLineProxy)(*(int*)nativeObj);
    }

    internal static unsafe void WriteElectricalPhaseLine(ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalPhaseLineProxy managedObj, ElectricalPhaseLine.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ReadDuct(RbsDuctCurve* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctProxy managedObj)
    {
        ota(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadDuctInsulation(RbsDuctInsulation* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctInsulationProxy managedObj)
    {
        otd(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadDuctLining(RbsDuctLining* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctLiningProxy managedObj)
    {
        oti(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The fitting angle usage enum reads and writes the same raw int, so a value survives a round
    /// trip unchanged.
    /// </summary>
    internal static unsafe void ReadFittingAngleUsage(FittingAngleUsage.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.FittingAngleUsageProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.FittingAngleUsageProxy)(*(int*)nativeObj);
    }

    internal static unsafe void WriteFittingAngleUsage(ref Autodesk.Revit.Proxy.DB.FittingAngleUsageProxy managedObj, FittingAngleUsage.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ReadDuctSettings(RbsDuctSettingsElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctSettingsProxy managedObj)
    {
        otn(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadMepCalculationServerInfo(MEPCalculationServerInfo* nativeObj, ref Autodesk.Revit.Proxy.DB.MEPCalculationServerInfoProxy managedObj)
    {
        oos(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Iterators are read like any other object, through odt here and odv for size-setting
    /// iterators.
    /// </summary>
    internal static unsafe void ReadDuctSizeIterator(DuctSizeIterator* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctSizeIteratorProxy managedObj)
    {
        odt(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadDuctShape(DuctShape.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctShapeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Mechanical.DuctShapeProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReadDuctSizeSettings(RbsDuctSizesElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctSizeSettingsProxy managedObj)
    {
        otq(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadDuctSizeSettingIterator(DuctSizeSettingIterator* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctSizeSettingIteratorProxy managedObj)
    {
        odv(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadWireType(RbsWireType* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.WireTypeProxy managedObj)
    {
        otw(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The wire type proxy goes by value to otx. ReadWireType is the matching read through otw.
    /// </summary>
    internal static unsafe void ToNativeWireType(ref Autodesk.Revit.Proxy.DB.Electrical.WireTypeProxy managedObj, RbsWireType** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        otx(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ReadElectricalSystemType(ElectricalSystemType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalSystemTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.ElectricalSystemTypeProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReadCircuitType(CircuitType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CircuitTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.CircuitTypeProxy)(*(int*)nativeObj);
    }

    internal static unsafe void ReadElectricalCircuitPathMode(ElectricalCircuitPathMode.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalCircuitPathModeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.ElectricalCircuitPathModeProxy)(*(int*)nativeObj);
    }

    /// <summary>
    /// This writes with convParam unused; an out-of-range path mode is stored as is.
    /// </summary>
    internal static unsafe void WriteElectricalCircuitPathMode(ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalCircuitPathModeProxy managedObj, ElectricalCircuitPathMode.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ReadCircuitConnectionType(CircuitConnectionType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CircuitConnectionTypeProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.CircuitConnectionTypeProxy)(*(int*)nativeObj);
    }

    internal static unsafe void WriteCircuitConnectionType(ref Autodesk.Revit.Proxy.DB.Electrical.CircuitConnectionTypeProxy managedObj, CircuitConnectionType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void WriteElectricalSystemType(ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalSystemTypeProxy managedObj, ElectricalSystemType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Reads the XYZ array through qbn with an array tag. ToNativeXyzList writes the same
    /// NativeXyzArray layout through qbl.
    /// </summary>
    internal static unsafe void ReadXyzList(NativeXyzArray* nativeObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.XYZProxy> managedObj)
    {
        _api_proxytype_tag_arr h;
        qbn(nativeObj, ref managedObj, h);
    }

    /// <summary>
    /// The native array is passed as a single pointer, not a pointer-to-pointer, and the ref list
    /// goes through to qbl.
    /// </summary>
    internal static unsafe void ToNativeXyzList(ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.XYZProxy> managedObj, NativeXyzArray* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        _api_proxytype_tag_arr h;
        qbl(ref managedObj, nativeObj, convParam, h);
    }

    internal static unsafe void ReadFlexDuct(RbsFlexDuctCurve* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.FlexDuctProxy managedObj)
    {
        ouc(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadFlexPipe(RbsFlexPipeCurve* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.FlexPipeProxy managedObj)
    {
        ouf(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Applies the zero test to NativeRecord089, the record type ReadFluidTemperatureOrNull checks.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullNativeFluid(NativeRecord089* x, void* unused)
    {
        return *(long*)x == 0L;
    }

    /// <summary>
    /// Calls ouk with an RbsFluidTemperature pointer, while ReadFluidTemperatureOrNull calls ouk
    /// with a NativeRecord089 pointer after its zero check.
    /// </summary>
    internal static unsafe void ReadFluidTemperature(RbsFluidTemperature* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.FluidTemperatureProxy managedObj)
    {
        ouk(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadFluidType(RbsFluidType* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.FluidTypeProxy managedObj)
    {
        oun(nativeObj, ref managedObj);
    }

    /// <summary>
    /// This is the write direction for fluid types through ouo; ReadFluidType uses oun.
    /// </summary>
    internal static unsafe void ToNativeFluidType(ref Autodesk.Revit.Proxy.DB.Plumbing.FluidTypeProxy managedObj, RbsFluidType** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ouo(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// If the record's first 8 bytes are zero, the proxy is set to null and ouk is skipped;
    /// otherwise ouk reads the record.
    /// </summary>
    internal static unsafe void ReadFluidTemperatureOrNull(NativeRecord089* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.FluidTemperatureProxy managedObj)
    {
        if (*(long*)nativeObj == 0L)
        {
            managedObj = null;
        }
        else
        {
            ouk(nativeObj, ref managedObj);
        }
    }

    /// <summary>
    /// The fluid temperature proxy goes by value to oul, the write counterpart of the ouk reads
    /// above.
    /// </summary>
    internal static unsafe void ToNativeFluidTemperature(ref Autodesk.Revit.Proxy.DB.Plumbing.FluidTemperatureProxy managedObj, RbsFluidTemperature** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        oul(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ReadFluidTemperatureSetIterator(FluidTemperatureSetIterator* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.FluidTemperatureSetIteratorProxy managedObj)
    {
        ojo(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadMechanicalSystem(RbsHvacSystem* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MechanicalSystemProxy managedObj)
    {
        ouv(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Rise/drop symbol values cross as raw ints in both directions, here and in
    /// WriteRiseDropSymbol.
    /// </summary>
    internal static unsafe void ReadRiseDropSymbol(RiseDropSymbol.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.RiseDropSymbolProxy managedObj)
    {
        managedObj = (Autodesk.Revit.Proxy.DB.Mechanical.RiseDropSymbolProxy)(*(int*)nativeObj);
    }

    internal static unsafe void WriteRiseDropSymbol(ref Autodesk.Revit.Proxy.DB.Mechanical.RiseDropSymbolProxy managedObj, RiseDropSymbol.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ReadMechanicalSystemType(RbsHvacSystemType* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MechanicalSystemTypeProxy managedObj)
    {
        ouy(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadPipe(RbsPipeCurve* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeProxy managedObj)
    {
        ovd(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadPipeInsulation(RbsPipeInsulation* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeInsulationProxy managedObj)
    {
        ovg(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadPipeScheduleType(RbsPipeScheduleType* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeScheduleTypeProxy managedObj)
    {
        ovl(nativeObj, ref managedObj);
    }

    internal static unsafe void ReadPipeSettings(RbsPipeSettingsElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeSettingsProxy managedObj)
    {
        ovo(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Plain doubles go through qam with the array tag into a NativeDoubleList layout, so no proxy
    /// conversion of elements happens in this wrapper.
    /// </summary>
    internal static unsafe void ToNativeDoubleList(ref System.Collections.Generic.IList<double> managedObj, NativeDoubleArray* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        _api_proxytype_tag_arr h;
        qam(ref managedObj, nativeObj, convParam, h);
    }

    internal static unsafe void ReadPipingSystem(RbsPipingSystem* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipingSystemProxy managedObj)
    {
        ovu(nativeObj, ref managedObj);
    }

    /// <summary>
    /// This is a 4-byte write; ReadFlowConversionMode is its inverse.
    /// </summary>
    internal static unsafe void WriteFlowConversionMode(ref Autodesk.Revit.Proxy.DB.Plumbing.FlowConversionModeProxy managedObj, FlowConversionMode.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ReadPipingSystemType(RbsPipingSystemType* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipingSystemTypeProxy managedObj)
    {
        ovx(nativeObj, ref managedObj);
    }

    /// <summary>
    /// This is the set-tagged read over ImplBlock817, matching ToNativeMepSizeSet; rnm receives the
    /// caller's collection by ref.
    /// </summary>
    internal static unsafe void ReadMepSizeSet(ImplBlock817* nativeObj, ref System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.MEPSizeProxy> managedObj)
    {
        _api_proxytype_tag_set h;
        rnm(nativeObj, ref managedObj, h);
    }
}
