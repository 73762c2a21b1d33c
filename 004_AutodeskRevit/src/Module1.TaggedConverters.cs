/*
 * Converts values between native structures and managed proxy objects, with each method handling
 * one type in one direction. Enum converters copy a 32-bit integer straight across. Reference
 * converters either build a proxy themselves or forward to a same-named NativeToManaged or
 * ManagedToNative helper. Nullable converters test the leading 64 bits of a record before
 * forwarding. ToManaged methods hand back their result through a ref parameter, and ToNative
 * methods pass a pointer, or the address of a native pointer, on to a helper or write through it.
 * None of these methods keeps state of its own, so callers may invoke them in any order.
 */
using Autodesk.Revit.Proxy;
internal partial class Module1 {
    /// <summary>
    /// Builds the proxy directly instead of calling a helper. A null native pointer yields a null
    /// proxy. Any other pointer gets a brand-new proxy on every call, so converting the same
    /// pointer twice gives two separate instances that are not reference-equal.
    /// </summary>
    internal static unsafe void ToManagedPipeFittingPressureDrop(PipeFittingAndAccessoryPressureDropData* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryPressureDropDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        if (nativeObj == null) {
            // The null case writes null into the caller's variable, so whatever the ref argument
            // held before is dropped.
            managedObj = null;
        } else {
            managedObj = new Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryPressureDropDataProxy(nativeObj, false);
        }
    }
    /// <summary>
    /// Takes the address of the caller's native pointer, not the pointer itself, and passes it on
    /// unchanged with convParam. Whatever ends up behind nativeObj is decided by the pressure-drop
    /// helper.
    /// </summary>
    internal static unsafe void ToNativePipeFittingPressureDrop(ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryPressureDropDataProxy managedObj, PipeFittingAndAccessoryPressureDropData** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativePipeFittingPressureDropData(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Same direct-construction pattern as the pressure-drop reader: null gives null, and any other
    /// pointer gets a fresh proxy wrapping it.
    /// </summary>
    internal static unsafe void ToManagedPipePlumbingFixtureFlow(PipePlumbingFixtureFlowData* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipePlumbingFixtureFlowDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        if (nativeObj == null) {
            managedObj = null;
        } else {
            managedObj = new Autodesk.Revit.Proxy.DB.Plumbing.PipePlumbingFixtureFlowDataProxy(nativeObj, false);
        }
    }
    /// <summary>
    /// Forwards the managed fixture-flow proxy, the native pointer slot and convParam to the
    /// fixture-flow helper. This method adds no checks of its own.
    /// </summary>
    internal static unsafe void ToNativePipePlumbingFixtureFlow(ref Autodesk.Revit.Proxy.DB.Plumbing.PipePlumbingFixtureFlowDataProxy managedObj, PipePlumbingFixtureFlowData** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativePipePlumbingFixtureFlowData(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Third converter that builds its proxy directly. Again a null pointer maps to a null proxy
    /// and each call allocates a new wrapper.
    /// </summary>
    internal static unsafe void ToManagedPipePressureDrop(PipePressureDropData* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipePressureDropDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        if (nativeObj == null) {
            managedObj = null;
        } else {
            managedObj = new Autodesk.Revit.Proxy.DB.Plumbing.PipePressureDropDataProxy(nativeObj, false);
        }
    }
    /// <summary>
    /// Pass-through to the pipe pressure-drop helper. Null handling for managedObj, if any, lives
    /// there.
    /// </summary>
    internal static unsafe void ToNativePipePressureDrop(ref Autodesk.Revit.Proxy.DB.Plumbing.PipePressureDropDataProxy managedObj, PipePressureDropData** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativePipePressureDropData(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Unlike the three direct-construction readers above, this one does no null test itself. The
    /// raw pointer and the ref target go straight to the connection helper.
    /// </summary>
    internal static unsafe void ToManagedMepAnalyticalConnection(MEPAnalyticalConnectionElement* nativeObj, ref Autodesk.Revit.Proxy.DB.MEPAnalyticalConnectionProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedMepAnalyticalConnection(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Forwards the connection-type pointer to its helper, which sets managedObj through the shared
    /// ref.
    /// </summary>
    internal static unsafe void ToManagedMepAnalyticalConnectionType(MEPAnalyticalConnectionElementType* nativeObj, ref Autodesk.Revit.Proxy.DB.MEPAnalyticalConnectionTypeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedMepAnalyticalConnectionType(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Reads the four bytes at nativeObj as an int and casts that int to the proxy enum. A C# enum
    /// cast does not check that a member exists, so a native value of 9 becomes proxy value 9 even
    /// if no member has that number. nativeObj is dereferenced with no null test, so it must point
    /// to readable memory.
    /// </summary>
    internal static unsafe void ToManagedElectricalAnalyticalNodeType(ElectricalAnalyticalNodeType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalAnalyticalNodeTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.ElectricalAnalyticalNodeTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Mirror of the reader above: stores the proxy's numeric value as a 32-bit int at nativeObj
    /// and overwrites exactly four bytes. Reading the value back with
    /// ToManagedElectricalAnalyticalNodeType gives the same number.
    /// </summary>
    internal static unsafe void ToNativeElectricalAnalyticalNodeType(ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalAnalyticalNodeTypeProxy managedObj, ElectricalAnalyticalNodeType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Forwards a distribution-node pointer to the electrical node helper. The native type name
    /// differs from the proxy name, so the pairing is fixed by this signature, not by matching
    /// names.
    /// </summary>
    internal static unsafe void ToManagedElectricalAnalyticalNode(MEPAnalyticalDistributionNode* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalAnalyticalNodeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedElectricalAnalyticalNode(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for node property data. The helper fills managedObj.
    /// </summary>
    internal static unsafe void ToManagedAnalyticalDistributionNodeProperty(AnalyticalDistributionNodePropertyData* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.AnalyticalDistributionNodePropertyDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedAnalyticalDistributionNodeProperty(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for load-classification data to its NativeToManaged helper.
    /// </summary>
    internal static unsafe void ToManagedElectricalLoadClassifications(ElectricalLoadClassificationsData* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalLoadClassificationsDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedElectricalLoadClassifications(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Same int reinterpretation as the other enum readers. Values outside the named members pass
    /// through unchanged.
    /// </summary>
    internal static unsafe void ToManagedAnalyticalSystemDomain(AnalyticalSystemDomain.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.AnalyticalSystemDomainProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Mechanical.AnalyticalSystemDomainProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Writes the domain proxy's integer value into the native enum slot, four bytes wide.
    /// </summary>
    internal static unsafe void ToNativeAnalyticalSystemDomain(ref Autodesk.Revit.Proxy.DB.Mechanical.AnalyticalSystemDomainProxy managedObj, AnalyticalSystemDomain.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// The native type here is a loop type while the managed target is a system proxy. The mapping
    /// is fixed by this signature and carried out by the helper.
    /// </summary>
    internal static unsafe void ToManagedMepAnalyticalSystem(MEPAnalyticalLoop* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MEPAnalyticalSystemProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedMepAnalyticalSystem(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for water-loop data.
    /// </summary>
    internal static unsafe void ToManagedWaterLoop(WaterLoopData* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.WaterLoopDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedWaterLoop(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Maps native air-loop data to the managed air-system proxy through the helper.
    /// </summary>
    internal static unsafe void ToManagedAirSystem(AirLoopData* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.AirSystemDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedAirSystem(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Forwards to NativeToManagedAnalysisSegment. The helper name differs from the method name, so
    /// searching by method name alone will not find the helper.
    /// </summary>
    internal static unsafe void ToManagedMepAnalyticalSegment(MEPAnalyticalSegment* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalSegmentProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedAnalysisSegment(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Nullable converter: a record whose first eight bytes read as the 64-bit value zero gives
    /// null, and the helper never runs. Any non-zero leading value, for example 1, sends the whole
    /// record pointer to the network-segment helper.
    /// </summary>
    internal static unsafe void ToManagedNullableMepNetworkSegmentData(NativeRecord033* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.MEPNetworkSegmentDataProxy managedObj, _api_proxytype_tag_owner tag) {
        // Only the leading eight bytes are tested. The rest of the record is not read here, and
        // nativeObj itself must not be null because it is dereferenced.
        if (*(long*)nativeObj == 0L) {
            managedObj = null;
        } else {
            NativeToManagedNetworkSegmentData(nativeObj, ref managedObj);
        }
    }
    /// <summary>
    /// Forwards to NativeToManagedAnalysisNode, which sets managedObj.
    /// </summary>
    internal static unsafe void ToManagedMepAnalyticalNode(MEPAnalyticalNode* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalNodeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedAnalysisNode(nativeObj, ref managedObj);
    }
    /// <summary>
    /// The native model cell maps to the model-data proxy through the analysis model-cell helper.
    /// </summary>
    internal static unsafe void ToManagedMepAnalyticalModel(MEPAnalyticalModelCell* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalModelDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedAnalysisModelCell(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Reverse direction for analytical nodes: the managed proxy, the native pointer slot and
    /// convParam go to ManagedToNativeAnalysisNode.
    /// </summary>
    internal static unsafe void ToNativeMepAnalyticalNode(ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalNodeProxy managedObj, MEPAnalyticalNode** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativeAnalysisNode(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Enum reader for the segment type. It follows the same four-byte int cast as every other enum
    /// reader here.
    /// </summary>
    internal static unsafe void ToManagedMepAnalyticalSegmentType(MEPAnalyticalSegmentType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalSegmentTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalSegmentTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader paired with ToNativeSegmentOverrideType further down. Round-tripping a value
    /// through both keeps its number.
    /// </summary>
    internal static unsafe void ToManagedSegmentOverrideType(SegmentOverrideType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.SegmentOverrideTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.SegmentOverrideTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for flow position: the integer at nativeObj becomes the proxy value with the
    /// same number.
    /// </summary>
    internal static unsafe void ToManagedFlowPositionCharacteristic(FlowPositionCharacteristic.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.FlowPositionCharacteristicProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.FlowPositionCharacteristicProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for flow convergence, using the same cast with no range check.
    /// </summary>
    internal static unsafe void ToManagedFlowConvergenceCharacteristic(FlowConvergenceCharacteristic.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.FlowConvergenceCharacteristicProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.FlowConvergenceCharacteristicProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for flow transition, using the same cast with no range check.
    /// </summary>
    internal static unsafe void ToManagedFlowTransitionCharacteristic(FlowTransitionCharacteristic.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.FlowTransitionCharacteristicProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.FlowTransitionCharacteristicProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Pass-through writer that hands the model-data proxy to ManagedToNativeAnalysisModelCell
    /// along with convParam.
    /// </summary>
    internal static unsafe void ToNativeMepAnalyticalModel(ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalModelDataProxy managedObj, MEPAnalyticalModelCell** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativeAnalysisModelCell(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Stores the override proxy's numeric value as a 32-bit int. It is the counterpart of
    /// ToManagedSegmentOverrideType above.
    /// </summary>
    internal static unsafe void ToNativeSegmentOverrideType(ref Autodesk.Revit.Proxy.DB.Analysis.SegmentOverrideTypeProxy managedObj, SegmentOverrideType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// The only converter in this file whose managed side is an interface, so any
    /// IExternalServerBase implementation can be passed. The value is forwarded with convParam to
    /// ManagedToNativeExternalServer.
    /// </summary>
    internal static unsafe void ToNativeExternalServer(ref Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase managedObj, IExternalServer** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_interface tag) {
        ManagedToNativeExternalServer(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Writer for calculation-server info. It forwards to ManagedToNativeCalculationServerInfo.
    /// </summary>
    internal static unsafe void ToNativeMepCalculationServerInfo(ref Autodesk.Revit.Proxy.DB.MEPCalculationServerInfoProxy managedObj, MEPCalculationServerInfo** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativeCalculationServerInfo(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Applies the same leading-64-bit zero test as the other nullable converters. It then calls a
    /// helper with the same name as the one ToManagedMepCalculationServerInfo uses, but with a
    /// NativeRecord020 pointer, so a different overload of that helper is chosen.
    /// </summary>
    internal static unsafe void ToManagedNullableMepCalculationServerInfo(NativeRecord020* nativeObj, ref Autodesk.Revit.Proxy.DB.MEPCalculationServerInfoProxy managedObj, _api_proxytype_tag_owner tag) {
        if (*(long*)nativeObj == 0L) {
            managedObj = null;
        } else {
            NativeToManagedCalculationServerInfo(nativeObj, ref managedObj);
        }
    }
    /// <summary>
    /// Pass-through for hidden-line settings. The helper sets managedObj.
    /// </summary>
    internal static unsafe void ToManagedMepHiddenLineSettings(MEPHiddenLineSettingsElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MEPHiddenLineSettingsProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedMepHiddenLineSettings(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Forwards a family-instance pointer to NativeToManagedFamilyInstance.
    /// </summary>
    internal static unsafe void ToManagedFamilyInstance(FamilyInstance* nativeObj, ref Autodesk.Revit.Proxy.DB.FamilyInstanceProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedFamilyInstance(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Writer for analytical segments, the counterpart of ToManagedMepAnalyticalSegment, through
    /// ManagedToNativeAnalysisSegment.
    /// </summary>
    internal static unsafe void ToNativeMepAnalyticalSegment(ref Autodesk.Revit.Proxy.DB.Analysis.MEPAnalyticalSegmentProxy managedObj, MEPAnalyticalSegment** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativeAnalysisSegment(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Writes the classification proxy's integer into the native enum slot. Its four bytes are
    /// overwritten whatever they held before.
    /// </summary>
    internal static unsafe void ToNativeSystemClassification(ref Autodesk.Revit.Proxy.DB.MEPSystemClassificationProxy managedObj, SystemClassification.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Pass-through for system-zone data to NativeToManagedSystemZoneData.
    /// </summary>
    internal static unsafe void ToManagedSystemZone(MEPSystemZoneData* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.SystemZoneDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedSystemZoneData(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Enum reader for the zone geometric definition, using the same unchecked int cast.
    /// </summary>
    internal static unsafe void ToManagedZoneGeometricDefinition(ZoneGeometricDefinition.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Analysis.ZoneGeometricDefinitionProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Analysis.ZoneGeometricDefinitionProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Forwards the zone element-type pointer to its helper.
    /// </summary>
    internal static unsafe void ToManagedSystemZoneElementType(MEPSystemZoneElementType* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.SystemZoneElementTypeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedSystemZoneElementType(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Enum reader for equipment classification. An unnamed native value becomes an unnamed proxy
    /// value with the same number.
    /// </summary>
    internal static unsafe void ToManagedEquipmentClassification(EquipmentClassification.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.EquipmentClassificationProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Mechanical.EquipmentClassificationProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Pass-through for mechanical equipment sets.
    /// </summary>
    internal static unsafe void ToManagedMechanicalEquipmentSet(MechanicalEquipmentSet* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MechanicalEquipmentSetProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedMechanicalEquipmentSet(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for mechanical equipment set types.
    /// </summary>
    internal static unsafe void ToManagedMechanicalEquipmentSetType(MechanicalEquipmentSetType* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.MechanicalEquipmentSetTypeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedMechanicalEquipmentSetType(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Writer for network segment data. It is the reverse of the nullable reader above, but this
    /// direction does no zero or null test of its own.
    /// </summary>
    internal static unsafe void ToNativeNetworkSegmentData(ref Autodesk.Revit.Proxy.DB.Analysis.MEPNetworkSegmentDataProxy managedObj, NetworkSegmentData** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativeNetworkSegmentData(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Enum reader for pipe flow state. It pairs with ToNativePipeFlowState further down.
    /// </summary>
    internal static unsafe void ToManagedPipeFlowState(PipeFlowState.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowStateProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowStateProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for panel schedule type. It pairs with ToNativePanelScheduleType.
    /// </summary>
    internal static unsafe void ToManagedPanelScheduleType(PanelScheduleType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for panel configuration. It pairs with ToNativePanelConfiguration.
    /// </summary>
    internal static unsafe void ToManagedPanelConfiguration(PanelConfiguration.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelConfigurationProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.PanelConfigurationProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for phase load type. It pairs with ToNativePanelSchedulePhaseLoadType just below
    /// the section-type writer.
    /// </summary>
    internal static unsafe void ToManagedPanelSchedulePhaseLoadType(PanelSchedulePhaseLoadType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelSchedulePhaseLoadTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.PanelSchedulePhaseLoadTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Writes the section-type proxy's integer value into the native enum storage.
    /// </summary>
    internal static unsafe void ToNativeSectionType(ref Autodesk.Revit.Proxy.DB.SectionTypeProxy managedObj, SectionType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Writes the phase-load proxy's integer. Reading it back through
    /// ToManagedPanelSchedulePhaseLoadType gives the same value.
    /// </summary>
    internal static unsafe void ToNativePanelSchedulePhaseLoadType(ref Autodesk.Revit.Proxy.DB.Electrical.PanelSchedulePhaseLoadTypeProxy managedObj, PanelSchedulePhaseLoadType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Writer for views. Any ViewProxy reference is handed to ManagedToNativeView with convParam.
    /// </summary>
    internal static unsafe void ToNativeView(ref Autodesk.Revit.Proxy.DB.ViewProxy managedObj, DBView** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativeView(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Pass-through for panel schedule sheet instances.
    /// </summary>
    internal static unsafe void ToManagedPanelScheduleSheetInstance(PanelScheduleSheetInstance* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleSheetInstanceProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedPanelScheduleSheetInstance(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for panel schedule views.
    /// </summary>
    internal static unsafe void ToManagedPanelScheduleView(PanelScheduleView* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleViewProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedPanelScheduleView(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Enum writer for panel schedule type, storing a 32-bit int at nativeObj.
    /// </summary>
    internal static unsafe void ToNativePanelScheduleType(ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTypeProxy managedObj, PanelScheduleType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Enum writer for panel configuration, storing a 32-bit int at nativeObj.
    /// </summary>
    internal static unsafe void ToNativePanelConfiguration(ref Autodesk.Revit.Proxy.DB.Electrical.PanelConfigurationProxy managedObj, PanelConfiguration.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Reader half of the panel schedule template pair.
    /// </summary>
    internal static unsafe void ToManagedPanelScheduleTemplate(PanelScheduleTemplate* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTemplateProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedPanelScheduleTemplate(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Writer half of the template pair. It forwards the proxy, the pointer slot and convParam.
    /// </summary>
    internal static unsafe void ToNativePanelScheduleTemplate(ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleTemplateProxy managedObj, PanelScheduleTemplate** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativePanelScheduleTemplate(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Writer for panel schedule data. It forwards to ManagedToNativePanelScheduleData.
    /// </summary>
    internal static unsafe void ToNativePanelScheduleData(ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleDataProxy managedObj, PanelScheduleData** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativePanelScheduleData(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Reader for panel schedule data. It is the counterpart of the writer just above.
    /// </summary>
    internal static unsafe void ToManagedPanelScheduleData(PanelScheduleData* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.PanelScheduleDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedPanelScheduleData(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for table section data.
    /// </summary>
    internal static unsafe void ToManagedTableSection(TableSectionData* nativeObj, ref Autodesk.Revit.Proxy.DB.TableSectionDataProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedTableSectionData(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Maps the native electrical system to its proxy through the helper.
    /// </summary>
    internal static unsafe void ToManagedElectricalSystem(RbsElectricalSystem* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalSystemProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedElectricalSystem(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Nullable converter for fitting and accessory data. Eight leading zero bytes give null.
    /// Otherwise the record goes to NativeToManagedPipeFittingAccessoryData.
    /// </summary>
    internal static unsafe void ToManagedNullablePipeFittingAccessory(NativeRecord0562* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy managedObj, _api_proxytype_tag_owner tag) {
        if (*(long*)nativeObj == 0L) {
            managedObj = null;
        } else {
            NativeToManagedPipeFittingAccessoryData(nativeObj, ref managedObj);
        }
    }
    /// <summary>
    /// Enum reader for flow configuration type, using the same cast.
    /// </summary>
    internal static unsafe void ToManagedPipeFlowConfigurationType(PipeFlowConfigurationType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowConfigurationTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowConfigurationTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for flow conversion mode, using the same cast.
    /// </summary>
    internal static unsafe void ToManagedFlowConversionMode(FlowConversionMode.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.FlowConversionModeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Plumbing.FlowConversionModeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum writer for pipe flow state. It is the reverse of ToManagedPipeFlowState.
    /// </summary>
    internal static unsafe void ToNativePipeFlowState(ref Autodesk.Revit.Proxy.DB.Plumbing.PipeFlowStateProxy managedObj, PipeFlowState.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Pass-through for pipe segments.
    /// </summary>
    internal static unsafe void ToManagedPipeSegment(PipeSegment* nativeObj, ref Autodesk.Revit.Proxy.DB.Plumbing.PipeSegmentProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedPipeSegment(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for primary size criteria.
    /// </summary>
    internal static unsafe void ToManagedPrimarySizeCriterion(PrimarySizeCriterion* nativeObj, ref Autodesk.Revit.Proxy.DB.PrimarySizeCriterionProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedPrimarySizeCriterion(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for cable sizes.
    /// </summary>
    internal static unsafe void ToManagedCableSize(RbsCableSize* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CableSizeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedCableSize(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Enum reader for core type. It pairs with the writer that follows.
    /// </summary>
    internal static unsafe void ToManagedCoreType(CoreType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CoreTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.CoreTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Stores the core-type proxy's integer value. A round trip with ToManagedCoreType keeps the
    /// number.
    /// </summary>
    internal static unsafe void ToNativeCoreType(ref Autodesk.Revit.Proxy.DB.Electrical.CoreTypeProxy managedObj, CoreType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Pass-through for cable types.
    /// </summary>
    internal static unsafe void ToManagedCableType(RbsCableType* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CableTypeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedCableType(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for conductor materials.
    /// </summary>
    internal static unsafe void ToManagedConductorMaterial(RbsConductorMaterial* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ConductorMaterialProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedConductorMaterial(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for conductor temperature ratings.
    /// </summary>
    internal static unsafe void ToManagedTemperatureRating(RbsConductorTemperatureRating* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.TemperatureRatingProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedTemperatureRating(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for insulation materials.
    /// </summary>
    internal static unsafe void ToManagedInsulationMaterial(RbsConductorInsulationMaterial* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.InsulationMaterialProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedInsulationMaterial(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for a single conductor size.
    /// </summary>
    internal static unsafe void ToManagedConductorSize(RbsConductorSize* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ConductorSizeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedConductorSize(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for the conductor-sizes element. It maps to the settings proxy, not to
    /// individual sizes.
    /// </summary>
    internal static unsafe void ToManagedConductorSizesSetting(RbsConductorSizesElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ConductorSizesSettingProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedConductorSizesSetting(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for the routing preference manager.
    /// </summary>
    internal static unsafe void ToManagedRoutingPreferenceManager(RoutingPreferenceManager* nativeObj, ref Autodesk.Revit.Proxy.DB.RoutingPreferenceManagerProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedRoutingPreferenceManager(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Enum reader for phase line. It pairs with the writer below.
    /// </summary>
    internal static unsafe void ToManagedElectricalPhaseLine(ElectricalPhaseLine.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalPhaseLineProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.ElectricalPhaseLineProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum writer for phase line, overwriting four bytes at nativeObj.
    /// </summary>
    internal static unsafe void ToNativeElectricalPhaseLine(ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalPhaseLineProxy managedObj, ElectricalPhaseLine.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Maps the native duct curve to the duct proxy through its helper.
    /// </summary>
    internal static unsafe void ToManagedDuct(RbsDuctCurve* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedDuct(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for duct insulation.
    /// </summary>
    internal static unsafe void ToManagedDuctInsulation(RbsDuctInsulation* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctInsulationProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedDuctInsulation(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for duct lining.
    /// </summary>
    internal static unsafe void ToManagedDuctLining(RbsDuctLining* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctLiningProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedDuctLining(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Enum reader for fitting angle usage, using the same unchecked cast.
    /// </summary>
    internal static unsafe void ToManagedFittingAngleUsage(FittingAngleUsage.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.FittingAngleUsageProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.FittingAngleUsageProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum writer for fitting angle usage. It is the counterpart of the reader above.
    /// </summary>
    internal static unsafe void ToNativeFittingAngleUsage(ref Autodesk.Revit.Proxy.DB.FittingAngleUsageProxy managedObj, FittingAngleUsage.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
    /// <summary>
    /// Pass-through for duct settings.
    /// </summary>
    internal static unsafe void ToManagedDuctSettings(RbsDuctSettingsElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctSettingsProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedDuctSettings(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Non-nullable counterpart of ToManagedNullableMepCalculationServerInfo. It takes an
    /// MEPCalculationServerInfo pointer and forwards it with no zero test.
    /// </summary>
    internal static unsafe void ToManagedMepCalculationServerInfo(MEPCalculationServerInfo* nativeObj, ref Autodesk.Revit.Proxy.DB.MEPCalculationServerInfoProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedCalculationServerInfo(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for the duct size iterator.
    /// </summary>
    internal static unsafe void ToManagedDuctSizeIterator(DuctSizeIterator* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctSizeIteratorProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedDuctSizeIterator(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Enum reader for duct shape, using the same unchecked cast.
    /// </summary>
    internal static unsafe void ToManagedDuctShape(DuctShape.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctShapeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Mechanical.DuctShapeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Pass-through for duct size settings.
    /// </summary>
    internal static unsafe void ToManagedDuctSizeSettings(RbsDuctSizesElem* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctSizeSettingsProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedDuctSizeSettings(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Pass-through for the duct size-setting iterator.
    /// </summary>
    internal static unsafe void ToManagedDuctSizeSettingIterator(DuctSizeSettingIterator* nativeObj, ref Autodesk.Revit.Proxy.DB.Mechanical.DuctSizeSettingIteratorProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedDuctSizeSettingIterator(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Reader half of the wire-type pair.
    /// </summary>
    internal static unsafe void ToManagedWireType(RbsWireType* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.WireTypeProxy managedObj, _api_proxytype_tag_refclass tag) {
        NativeToManagedWireType(nativeObj, ref managedObj);
    }
    /// <summary>
    /// Writer half of the wire-type pair. It forwards to ManagedToNativeWireType with convParam.
    /// </summary>
    internal static unsafe void ToNativeWireType(ref Autodesk.Revit.Proxy.DB.Electrical.WireTypeProxy managedObj, RbsWireType** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag) {
        ManagedToNativeWireType(managedObj, nativeObj, convParam);
    }
    /// <summary>
    /// Enum reader for electrical system type. Out-of-range native values keep their number.
    /// </summary>
    internal static unsafe void ToManagedElectricalSystemType(ElectricalSystemType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalSystemTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.ElectricalSystemTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for circuit type, using the same unchecked cast.
    /// </summary>
    internal static unsafe void ToManagedCircuitType(CircuitType.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.CircuitTypeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.CircuitTypeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Enum reader for circuit path mode. It pairs with the final writer.
    /// </summary>
    internal static unsafe void ToManagedElectricalCircuitPathMode(ElectricalCircuitPathMode.Enum* nativeObj, ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalCircuitPathModeProxy managedObj, _api_proxytype_tag_enum tag) {
        managedObj = (Autodesk.Revit.Proxy.DB.Electrical.ElectricalCircuitPathModeProxy)(*(int*)nativeObj);
    }
    /// <summary>
    /// Writes the path-mode proxy's integer into four bytes at nativeObj. Reading it back through
    /// ToManagedElectricalCircuitPathMode gives the same value.
    /// </summary>
    internal static unsafe void ToNativeElectricalCircuitPathMode(ref Autodesk.Revit.Proxy.DB.Electrical.ElectricalCircuitPathModeProxy managedObj, ElectricalCircuitPathMode.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag) {
        *(int*)nativeObj = (int)managedObj;
    }
}
