// Stand-in for the CAD host's native core: the opaque native structs part 004 points at (kept out of the global namespace).
namespace NativeCore;

internal struct AirLoopData { }
internal struct AnalyticalDistributionNodePropertyData { }
internal struct AnalyticalSystemDomain { internal enum Enum { } }
internal struct CircuitConnectionType { internal enum Enum { } }
internal struct CircuitType { internal enum Enum { } }
internal struct Conduit { }
internal struct ConduitRun { }
internal struct ConduitSize { }
internal struct ConduitSizeIterator { }
internal struct ConduitSizeSet { }
internal struct ConduitSizeSetWeakPtr { }
internal struct ConduitSizeSettingIterator { }
internal struct ConduitType { }
internal struct ConfigurationReloadInfo { }
internal struct ConnectionValidationInfo { }
internal struct ConnectionValidationWarning { }
internal struct ConnectionValidationWarningWeakPtr { }
internal struct Connector { }
internal struct CoreType { internal enum Enum { } }
internal struct CriticalPathCollector { }
internal struct CriticalPathIterator { }
internal struct CurveLoopOpenFlagSettingAccessor { }
internal struct DBView { }
internal struct DesignToFabricationConverter { }
internal struct DuctFittingAndAccessoryConnectorData { }
internal struct DuctFittingAndAccessoryData { }
internal struct DuctFittingAndAccessoryPressureDropItem { }
internal struct DuctShape { internal enum Enum { } }
internal struct DuctSizeIterator { }
internal struct DuctSizeSettingIterator { }
internal struct ESEntity { }
internal struct ESSchema { }
internal struct ElectricalAnalyticalLoadSet { }
internal struct ElectricalAnalyticalNodeType { internal enum Enum { } }
internal struct ElectricalCircuitPathMode { internal enum Enum { } }
internal struct ElectricalDemandFactorDefinition { }
internal struct ElectricalLoadClassification { }
internal struct ElectricalLoadZoneType { }
internal struct ElectricalPerPhaseData { }
internal struct ElectricalPhaseLine { internal enum Enum { } }
internal struct ElectricalSetting { }
internal struct ElectricalSystemType { internal enum Enum { } }
internal struct Element { }
internal struct EquipmentClassification { internal enum Enum { } }
internal struct FabricationAncillaryUsage { }
internal struct FabricationConfiguration { }
internal struct FabricationConfigurationInfo { }
internal struct FabricationConfigurationInfoWeakPtr { }
internal struct FabricationDim { }
internal struct FabricationHostedInfo { }
internal struct FabricationItemFolder { }
internal struct FabricationNetworkChangeService { }
internal struct FabricationPart { }
internal struct FabricationPartRouteEnd { }
internal struct FabricationPartSizeMap { }
internal struct FabricationPartType { }
internal struct FabricationRodInfo { }
internal struct FabricationSaveJobOptions { }
internal struct FabricationService { }
internal struct FabricationServiceButton { }
internal struct FabricationServiceButtonHandle { }
internal struct FabricationServiceSettings { }
internal struct FabricationVersionInfo { }
internal struct FamilyInstance { }
internal struct FittingAngleUsage { internal enum Enum { } }
internal struct FlowConvergenceCharacteristic { internal enum Enum { } }
internal struct FlowConversionMode { internal enum Enum { } }
internal struct FlowPositionCharacteristic { internal enum Enum { } }
internal struct FlowTransitionCharacteristic { internal enum Enum { } }
internal struct FluidTemperatureSetIterator { }
internal struct IExternalServer { }
internal unsafe struct ImplBlock805 { internal long* Items; internal int Count; }
internal unsafe struct ImplBlock815 { internal void** Items; internal int Count; }
internal unsafe struct ImplBlock817 { internal void** Items; internal int Count; }
internal struct MEPAnalyticalConnectionElement { }
internal struct MEPAnalyticalConnectionElementType { }
internal struct MEPAnalyticalDistributionNode { }
internal struct MEPAnalyticalLoop { }
internal struct MEPAnalyticalModelCell { }
internal struct MEPAnalyticalNode { }
internal struct MEPAnalyticalSegment { }
internal struct MEPAnalyticalSegmentHandle { }
internal struct MEPAnalyticalSegmentType { internal enum Enum { } }
internal struct MEPCalculationServerInfo { }
internal struct MEPHiddenLineSettingsElem { }
internal struct MEPNetworkIterator { }
internal struct MEPSystemZoneData { }
internal struct MEPSystemZoneElementType { }
internal struct MechanicalEquipmentSet { }
internal struct MechanicalEquipmentSetType { }
internal unsafe struct NativeCableSizeArray { internal void** Items; internal int Count; }
internal unsafe struct NativeConductorMaterialArray { internal void** Items; internal int Count; }
internal unsafe struct NativeConductorSizeArray { internal void** Items; internal int Count; }
internal unsafe struct NativeDoubleArray { internal double* Items; internal int Count; }
internal struct NativeFabricationPartLink { }
internal struct NativeHandleSlot { }
internal unsafe struct NativeInsulationMaterialArray { internal void** Items; internal int Count; }
internal struct NativeLinkHandleA { }
internal struct NativeLinkHandleB { }
internal unsafe struct NativePipeFittingConnectorArray { internal void** Items; internal int Count; }
internal unsafe struct NativePipeFittingPressureDropArray { internal void** Items; internal int Count; }
internal struct NativeProxyLinkA { }
internal struct NativeProxyLinkB { }
internal struct NativeRawHandle { }
internal struct NativeRecord020 { }
internal struct NativeRecord033 { }
internal struct NativeRecord044 { }
internal struct NativeRecord045 { }
internal struct NativeRecord0552 { }
internal struct NativeRecord056 { }
internal struct NativeRecord0562 { }
internal struct NativeRecord069 { }
internal struct NativeRecord074 { }
internal struct NativeRecord075 { }
internal struct NativeRecord078 { }
internal struct NativeRecord084 { }
internal struct NativeRecord085 { }
internal struct NativeRecord087 { }
internal struct NativeRecord089 { }
internal unsafe struct NativeTemperatureRatingArray { internal void** Items; internal int Count; }
internal unsafe struct NativeXyzArray { internal double* Items; internal int Count; }
internal struct NetworkSegmentData { }
internal struct NetworkSegmentId { }
internal struct PanelConfiguration { internal enum Enum { } }
internal struct PanelScheduleData { }
internal struct PanelSchedulePhaseLoadType { internal enum Enum { } }
internal struct PanelScheduleSheetInstance { }
internal struct PanelScheduleTemplate { }
internal struct PanelScheduleType { internal enum Enum { } }
internal struct PanelScheduleView { }
internal struct PipeFittingAndAccessoryPressureDropData { }
internal struct PipeFlowConfigurationType { internal enum Enum { } }
internal struct PipeFlowState { internal enum Enum { } }
internal struct PipePlumbingFixtureFlowData { }
internal struct PipePressureDropData { }
internal struct PipeSegment { }
internal struct PrimarySizeCriterion { }
internal struct RbsCableSize { }
internal struct RbsCableType { }
internal struct RbsConductorInsulationMaterial { }
internal struct RbsConductorMaterial { }
internal struct RbsConductorSize { }
internal struct RbsConductorSizesElem { }
internal struct RbsConductorTemperatureRating { }
internal struct RbsDistributionSysType { }
internal struct RbsDuctCurve { }
internal struct RbsDuctInsulation { }
internal struct RbsDuctLining { }
internal struct RbsDuctSettingsElem { }
internal struct RbsDuctSizesElem { }
internal struct RbsElectricalSystem { }
internal struct RbsFlexDuctCurve { }
internal struct RbsFlexPipeCurve { }
internal struct RbsFluidTemperature { }
internal struct RbsFluidType { }
internal struct RbsHvacSystem { }
internal struct RbsHvacSystemType { }
internal struct RbsPipeCurve { }
internal struct RbsPipeInsulation { }
internal struct RbsPipeScheduleType { }
internal struct RbsPipeSettingsElem { }
internal struct RbsPipingSystem { }
internal struct RbsPipingSystemType { }
internal struct RbsWireType { }
internal struct ReloadSwapOutInfo { }
internal struct RiseDropSymbol { internal enum Enum { } }
internal struct RoutingPreferenceManager { }
internal struct SectionType { internal enum Enum { } }
internal struct SegmentOverrideType { internal enum Enum { } }
internal struct StandardLayouts { internal struct bmg { } internal struct btd { } }
internal struct SystemClassification { internal enum Enum { } }
internal struct TableSectionData { }
internal struct Trf { }
internal struct UInt64Wrapper { }
internal struct WaterLoopData { }
internal struct ZoneGeometricDefinition { internal enum Enum { } }
internal struct ah { internal struct IAnalyticalCurrentCalculationServerBridgeCreatorConstructor { } internal struct IDuctFittingAndAccessoryPressureDropServerBridgeCreatorConstructor { } internal struct IDuctPressureDropServerBridgeCreatorConstructor { } internal struct IPipeFittingAndAccessoryPressureDropServerBridgeCreatorConstructor { } internal struct IPipePlumbingFixtureFlowServerBridgeCreatorConstructor { } internal struct IPipePressureDropServerBridgeCreatorConstructor { } }
internal struct bme { }
internal struct bmi { }
internal struct CableTrayConduitBase { }
internal struct CableTrayConduitRunBase { }
internal struct AbsCurveType { }
internal struct ReferenceableClass { }
