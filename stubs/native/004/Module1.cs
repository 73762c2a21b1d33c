// Stand-in for the CAD host's native core: the functions part 004 calls (memory, lifetimes, weak links, hospice, converters).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Analysis;
using Autodesk.Revit.Proxy.DB.Electrical;
using Autodesk.Revit.Proxy.DB.ExternalService;
using Autodesk.Revit.Proxy.DB.Fabrication;
using Autodesk.Revit.Proxy.DB.Mechanical;
using Autodesk.Revit.Proxy.DB.Plumbing;
using Autodesk.Revit.Proxy.Exceptions;

/// <summary>
/// Native objects are plain blocks of native memory: a constructor allocates one, a destructor has
/// nothing to tidy in an opaque object, a release frees it. A weak link is an 8-byte cell holding
/// the target. Outside the host there is no discarded-objects hospice and no transaction rolling
/// back, so the proxies' finalizer paths find neither.
/// </summary>
internal static unsafe partial class Module1
{
    private static T* Copy<T>(T* p) where T : unmanaged { T* c = (T*)@new((ulong)sizeof(T)); *c = *p; return c; }

    /// <summary>Moves the pointer out of a record's leading slot, leaving the slot empty.</summary>
    private static void* TakeSlot(void* slot) { void* p = *(void**)slot; *(void**)slot = null; return p; }

    /// <summary>
    /// The converters' null rule: a null proxy throws unless the parameter allows null, in which
    /// case a null pointer is written; with no parameter nothing is written.
    /// </summary>
    private static bool NullToNative(object m, void** n, ManagedProxyToNativeParameter c, [CallerMemberName] string f = null)
    {
        if (m != null) return false;
        if (c == null) return true;
        if (c.Option != ManagedProxyToNativeOption.Set_Null_On_Error) throw new ArgumentNullExceptionProxy(new FunctionIdProxy(nameof(Module1), 0, f), c.ArgName, c.ToString());
        if (n != null) *n = null;
        return true;
    }

    private static List<T> Read<T>(void** items, int count, Func<nint, T> wrap) { var l = new List<T>(count); for (int i = 0; i < count; i++) l.Add(wrap((nint)items[i])); return l; }

    private static T* Alloc<T>(int count) where T : unmanaged => (T*)@new((ulong)(sizeof(T) * Math.Max(count, 1)));

    // C runtime memory
    internal static void* @new(ulong size) => NativeMemory.AllocZeroed((nuint)size);
    internal static void delete(void* p, ulong size) => NativeMemory.Free(p);

    // destructors run in place: an opaque stand-in object holds nothing to tidy
    internal static void tzk(void* p) { }
    internal static void tzl(void* p) { }
    internal static void tzn(void* p) { }
    internal static void tws(void* p) { }
    internal static void uaf(void* p) { }
    internal static void uag(void* p) { }
    internal static void uap(void* p) { }
    internal static void uaq(void* p) { }
    internal static void ubo(void* p) { }
    internal static void ucg(void* p) { }
    internal static void uch(void* p) { }
    internal static void ucp(void* p) { }
    internal static void ucq(void* p) { }
    internal static void ucr(void* p) { }
    internal static void ucs(void* p) { }
    internal static void ucv(void* p) { }
    internal static void ucx(void* p) { }
    internal static void ucy(void* p) { }
    internal static void ugu(void* p) { }
    internal static void ugv(void* p) { }
    internal static void ugw(void* p) { }
    internal static void ugy(void* p) { }
    internal static void uiz(void* p) { }
    internal static void utk(void* p) { }
    internal static void vml(void* p) { }
    internal static void vyq(void* p) { }
    internal static void vzl(void* p) { }
    internal static void wde(void* p) { }
    internal static void wed(void* p) { }
    internal static void wei(void* p) { }
    internal static void whj(void* p) { }
    internal static void wjg(void* p) { }
    internal static void pmi(void* p) { }
    internal static void ConduitSize_Release(void* p) { }
    internal static void ConduitSizeSet_Release(void* p) { }
    internal static void FabricationConfigurationInfo_Release(void* p) { }
    internal static void ConduitSizeIterator_Destruct(void* p) { }
    internal static void ConduitSizeSettingIterator_Destruct(void* p) { }
    internal static void FabricationAncillaryUsage_Destruct(void* p) { }

    // releases free the object's storage
    internal static void tyu(void* p) => NativeMemory.Free(p);
    internal static void twe(void* p) => NativeMemory.Free(p);
    internal static void tyf(void* p) => NativeMemory.Free(p);
    internal static void ubr(void* p) => NativeMemory.Free(p);
    internal static void uce(void* p) => NativeMemory.Free(p);
    internal static void ucj(void* p) => NativeMemory.Free(p);
    internal static void ucu(void* p) => NativeMemory.Free(p);
    internal static void ucw(void* p) => NativeMemory.Free(p);
    internal static void uda(void* p) => NativeMemory.Free(p);
    internal static void udb(void* p) => NativeMemory.Free(p);
    internal static void udf(void* p) => NativeMemory.Free(p);
    internal static void udq(void* p) => NativeMemory.Free(p);
    internal static void ugt(void* p) => NativeMemory.Free(p);
    internal static void ConduitSize_Delete(void* p) => NativeMemory.Free(p);
    internal static void ConduitSizeSet_Delete(void* p) => NativeMemory.Free(p);
    internal static void FabricationConfigurationInfo_Delete(void* p) => NativeMemory.Free(p);
    internal static void FabricationItemFile_Delete(void* p) => NativeMemory.Free(p);
    internal static void FabricationServiceButton_Delete(void* p) => NativeMemory.Free(p);

    // weak links: a cell holding the target; the deleting destructor (flag 1) frees the cell
    internal static void setObject(ProxyLink* link, ReferenceableClass* target) => link->Target = target;
    internal static void* getObject(ProxyLink* link) => link->Target;
    internal static void* tsp(ProxyLink* link) => link->Target;
    internal static ReferenceableClass* getValue(ReferenceableClass* target) => target;
    internal static void tsw(ProxyLink* link) => link->Target = null;
    internal static void pbk(NativeProxyLinkA* to, NativeProxyLinkA* from) => ((ProxyLink*)to)->Target = ((ProxyLink*)from)->Target;
    internal static void* erase(void* link, uint flags) { if ((flags & 1u) != 0u) NativeMemory.Free(link); return link; }
    internal static void* pqp(void* link, uint flags) => erase(link, flags);
    internal static void* pqq(void* link, uint flags) => erase(link, flags);
    internal static void* pqy(void* link, uint flags) => erase(link, flags);
    internal static void* pqz(void* link, uint flags) => erase(link, flags);
    internal static void* pra(void* link, uint flags) => erase(link, flags);
    internal static void* prb(void* link, uint flags) => erase(link, flags);

    /// <summary>A dead weak link or native object is reported as an invalid object.</summary>
    internal static void validateManagedInstance(void* p) { if (p == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy(nameof(Module1), 0, nameof(validateManagedInstance)), "The managed object is no longer valid."); }
    internal static void validateNativeInstance(void* p) { if (p == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy(nameof(Module1), 0, nameof(validateNativeInstance)), "The native object is no longer valid."); }

    // the discarded-objects hospice (deletes what it is handed) and the transaction state
    internal static void* wrr() => null;
    internal static void* discardedObjectsHospice() => null;
    internal static DiscardedObjectsHospice* twb(void* owner) => (DiscardedObjectsHospice*)owner;
    internal static DiscardedObjectsHospice* getHospice(void* owner) => (DiscardedObjectsHospice*)owner;
    internal static bool wrq() => false;
    internal static bool isRollingBackTransaction() => false;
    internal static void qdy(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qed(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qeo(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qez(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qfc(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qjq(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qlu(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qmd(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qrj(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void qrl(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void DiscardedObjectsHospice_scheduleDelete_ConduitSize(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void DiscardedObjectsHospice_scheduleDelete_ConduitSizeIterator(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void DiscardedObjectsHospice_scheduleDelete_ConduitSizeSet(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void DiscardedObjectsHospice_scheduleDelete_ConduitSizeSettingIterator(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void DiscardedObjectsHospice_scheduleDelete_FabricationAncillaryUsage(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void DiscardedObjectsHospice_scheduleDelete_FabricationConfigurationInfo(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void DiscardedObjectsHospice_scheduleDelete_FabricationItemFile(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);
    internal static void DiscardedObjectsHospice_scheduleDelete_FabricationServiceButton(DiscardedObjectsHospice* h, void* p) => NativeMemory.Free(p);

    // native values built from the proxies' constructor arguments (nothing reads their fields back)
    internal static ElectricalDemandFactorValue* oej(double minRange, double maxRange, double factor) => (ElectricalDemandFactorValue*)@new(8);
    internal static ElectricalDemandFactorValue* oej() => (ElectricalDemandFactorValue*)@new(8);
    internal static RbsFluidTemperature* our(double temperature, double viscosity, double density) => (RbsFluidTemperature*)@new(8);
    internal static ConduitSize* ConduitSizeProxy_ctor_NominalDiameter_InnerDiameter_OuterDiameter_BendRadius_UsedInSizeLists_UsedInSizing(double nominalDiameter, double innerDiameter, double outerDiameter, double bendRadius, bool usedInSizeLists, bool usedInSizing) => (ConduitSize*)@new(8);
    internal static MEPCalculationServerInfo* oow() => (MEPCalculationServerInfo*)@new(8);
    internal static MEPCalculationServerInfo* oow(IExternalServerBase server) => (MEPCalculationServerInfo*)@new(8);
    internal static MEPCalculationServerInfo* oow(MEPCalculationServerInfoProxy other) => Copy(other.getNativeObjectAsMEPCalculationServerInfo());
    /// <summary>The MEP model made for a family instance; the equipment proxy owns it.</summary>
    internal static MEPModel* oen(FamilyInstanceProxy familyInstance) => (MEPModel*)@new(8);

    // native to proxy: a null pointer gives null, an object is wrapped without ownership, a value is copied, a record's slot is taken
    internal static void NativeToManagedCalculationServerInfo(MEPCalculationServerInfo* n, ref MEPCalculationServerInfoProxy m) => m = n == null ? null : new MEPCalculationServerInfoProxy(Copy(n));
    internal static void oos(MEPCalculationServerInfo* n, ref MEPCalculationServerInfoProxy m) => m = n == null ? null : new MEPCalculationServerInfoProxy(Copy(n));
    internal static void oeb(ElectricalDemandFactorValue* n, ref ElectricalDemandFactorValueProxy m) => m = n == null ? null : new ElectricalDemandFactorValueProxy(Copy(n));
    internal static void ouk(RbsFluidTemperature* n, ref FluidTemperatureProxy m) => m = n == null ? null : new FluidTemperatureProxy(Copy(n));
    internal static void ouk(NativeRecord089* n, ref FluidTemperatureProxy m) => m = new FluidTemperatureProxy((RbsFluidTemperature*)TakeSlot(n));
    internal static void ojo(FluidTemperatureSetIterator* n, ref FluidTemperatureSetIteratorProxy m) => m = n == null ? null : new FluidTemperatureSetIteratorProxy(Copy(n));
    internal static void NativeToManagedNetworkSegmentData(NativeRecord033* n, ref MEPNetworkSegmentDataProxy m) => m = new MEPNetworkSegmentDataProxy(TakeSlot(n), true);
    internal static void NativeToManagedPipeFittingAccessoryData(NativeRecord0562* n, ref PipeFittingAndAccessoryDataProxy m) => m = new PipeFittingAndAccessoryDataProxy(TakeSlot(n), true);
    internal static void oqx(NativeRecord0562* n, ref PipeFittingAndAccessoryDataProxy m) => m = new PipeFittingAndAccessoryDataProxy(TakeSlot(n), true);
    internal static void NativeToManagedAirSystem(AirLoopData* n, ref AirSystemDataProxy m) => m = n == null ? null : new AirSystemDataProxy(n, false);
    internal static void NativeToManagedAnalysisModelCell(MEPAnalyticalModelCell* n, ref MEPAnalyticalModelDataProxy m) => m = n == null ? null : new MEPAnalyticalModelDataProxy(n, false);
    internal static void NativeToManagedAnalysisNode(MEPAnalyticalNode* n, ref MEPAnalyticalNodeProxy m) => m = n == null ? null : new MEPAnalyticalNodeProxy(n, false);
    internal static void NativeToManagedAnalysisSegment(MEPAnalyticalSegment* n, ref MEPAnalyticalSegmentProxy m) => m = n == null ? null : new MEPAnalyticalSegmentProxy(n, false);
    internal static void NativeToManagedAnalyticalDistributionNodeProperty(AnalyticalDistributionNodePropertyData* n, ref AnalyticalDistributionNodePropertyDataProxy m) => m = n == null ? null : new AnalyticalDistributionNodePropertyDataProxy(n, false);
    internal static void NativeToManagedCableSize(RbsCableSize* n, ref CableSizeProxy m) => m = n == null ? null : new CableSizeProxy(n, false);
    internal static void NativeToManagedCableType(RbsCableType* n, ref CableTypeProxy m) => m = n == null ? null : new CableTypeProxy(n, false);
    internal static void NativeToManagedConductorMaterial(RbsConductorMaterial* n, ref ConductorMaterialProxy m) => m = n == null ? null : new ConductorMaterialProxy(n, false);
    internal static void NativeToManagedConductorSize(RbsConductorSize* n, ref ConductorSizeProxy m) => m = n == null ? null : new ConductorSizeProxy(n, false);
    internal static void NativeToManagedConductorSizesSetting(RbsConductorSizesElem* n, ref ConductorSizesSettingProxy m) => m = n == null ? null : new ConductorSizesSettingProxy(n, false);
    internal static void NativeToManagedDuct(RbsDuctCurve* n, ref DuctProxy m) => m = n == null ? null : new DuctProxy(n, false);
    internal static void NativeToManagedDuctInsulation(RbsDuctInsulation* n, ref DuctInsulationProxy m) => m = n == null ? null : new DuctInsulationProxy(n, false);
    internal static void NativeToManagedDuctLining(RbsDuctLining* n, ref DuctLiningProxy m) => m = n == null ? null : new DuctLiningProxy(n, false);
    internal static void NativeToManagedDuctSettings(RbsDuctSettingsElem* n, ref DuctSettingsProxy m) => m = n == null ? null : new DuctSettingsProxy(n, false);
    internal static void NativeToManagedDuctSizeIterator(DuctSizeIterator* n, ref DuctSizeIteratorProxy m) => m = n == null ? null : new DuctSizeIteratorProxy(n, false);
    internal static void NativeToManagedDuctSizeSettingIterator(DuctSizeSettingIterator* n, ref DuctSizeSettingIteratorProxy m) => m = n == null ? null : new DuctSizeSettingIteratorProxy(n, false);
    internal static void NativeToManagedDuctSizeSettings(RbsDuctSizesElem* n, ref DuctSizeSettingsProxy m) => m = n == null ? null : new DuctSizeSettingsProxy(n, false);
    internal static void NativeToManagedElectricalAnalyticalNode(MEPAnalyticalDistributionNode* n, ref ElectricalAnalyticalNodeProxy m) => m = n == null ? null : new ElectricalAnalyticalNodeProxy(n, false);
    internal static void NativeToManagedElectricalLoadClassifications(ElectricalLoadClassificationsData* n, ref ElectricalLoadClassificationsDataProxy m) => m = n == null ? null : new ElectricalLoadClassificationsDataProxy(n, false);
    internal static void NativeToManagedElectricalSystem(RbsElectricalSystem* n, ref ElectricalSystemProxy m) => m = n == null ? null : new ElectricalSystemProxy(n, false);
    internal static void NativeToManagedFamilyInstance(FamilyInstance* n, ref FamilyInstanceProxy m) => m = n == null ? null : new FamilyInstanceProxy(n, false);
    internal static void NativeToManagedInsulationMaterial(RbsConductorInsulationMaterial* n, ref InsulationMaterialProxy m) => m = n == null ? null : new InsulationMaterialProxy(n, false);
    internal static void NativeToManagedMechanicalEquipmentSet(MechanicalEquipmentSet* n, ref MechanicalEquipmentSetProxy m) => m = n == null ? null : new MechanicalEquipmentSetProxy(n, false);
    internal static void NativeToManagedMechanicalEquipmentSetType(MechanicalEquipmentSetType* n, ref MechanicalEquipmentSetTypeProxy m) => m = n == null ? null : new MechanicalEquipmentSetTypeProxy(n, false);
    internal static void NativeToManagedMepAnalyticalConnection(MEPAnalyticalConnectionElement* n, ref MEPAnalyticalConnectionProxy m) => m = n == null ? null : new MEPAnalyticalConnectionProxy(n, false);
    internal static void NativeToManagedMepAnalyticalConnectionType(MEPAnalyticalConnectionElementType* n, ref MEPAnalyticalConnectionTypeProxy m) => m = n == null ? null : new MEPAnalyticalConnectionTypeProxy(n, false);
    internal static void NativeToManagedMepAnalyticalSystem(MEPAnalyticalLoop* n, ref MEPAnalyticalSystemProxy m) => m = n == null ? null : new MEPAnalyticalSystemProxy(n, false);
    internal static void NativeToManagedMepHiddenLineSettings(MEPHiddenLineSettingsElem* n, ref MEPHiddenLineSettingsProxy m) => m = n == null ? null : new MEPHiddenLineSettingsProxy(n, false);
    internal static void NativeToManagedPanelScheduleData(PanelScheduleData* n, ref PanelScheduleDataProxy m) => m = n == null ? null : new PanelScheduleDataProxy(n, false);
    internal static void NativeToManagedPanelScheduleSheetInstance(PanelScheduleSheetInstance* n, ref PanelScheduleSheetInstanceProxy m) => m = n == null ? null : new PanelScheduleSheetInstanceProxy(n, false);
    internal static void NativeToManagedPanelScheduleTemplate(PanelScheduleTemplate* n, ref PanelScheduleTemplateProxy m) => m = n == null ? null : new PanelScheduleTemplateProxy(n, false);
    internal static void NativeToManagedPanelScheduleView(PanelScheduleView* n, ref PanelScheduleViewProxy m) => m = n == null ? null : new PanelScheduleViewProxy(n, false);
    internal static void NativeToManagedPipeSegment(PipeSegment* n, ref PipeSegmentProxy m) => m = n == null ? null : new PipeSegmentProxy(n, false);
    internal static void NativeToManagedPrimarySizeCriterion(PrimarySizeCriterion* n, ref PrimarySizeCriterionProxy m) => m = n == null ? null : new PrimarySizeCriterionProxy(n, false);
    internal static void NativeToManagedRoutingPreferenceManager(RoutingPreferenceManager* n, ref RoutingPreferenceManagerProxy m) => m = n == null ? null : new RoutingPreferenceManagerProxy(n, false);
    internal static void NativeToManagedSystemZoneData(MEPSystemZoneData* n, ref SystemZoneDataProxy m) => m = n == null ? null : new SystemZoneDataProxy(n, false);
    internal static void NativeToManagedSystemZoneElementType(MEPSystemZoneElementType* n, ref SystemZoneElementTypeProxy m) => m = n == null ? null : new SystemZoneElementTypeProxy(n, false);
    internal static void NativeToManagedTableSectionData(TableSectionData* n, ref TableSectionDataProxy m) => m = n == null ? null : new TableSectionDataProxy(n, false);
    internal static void NativeToManagedTemperatureRating(RbsConductorTemperatureRating* n, ref TemperatureRatingProxy m) => m = n == null ? null : new TemperatureRatingProxy(n, false);
    internal static void NativeToManagedWaterLoop(WaterLoopData* n, ref WaterLoopDataProxy m) => m = n == null ? null : new WaterLoopDataProxy(n, false);
    internal static void NativeToManagedWireType(RbsWireType* n, ref WireTypeProxy m) => m = n == null ? null : new WireTypeProxy(n, false);
    internal static void ocg(NetworkSegmentId* n, ref MEPNetworkSegmentIdProxy m) => m = n == null ? null : new MEPNetworkSegmentIdProxy(n, false);
    internal static void odh(FamilyInstance* n, ref FamilyInstanceProxy m) => NativeToManagedFamilyInstance(n, ref m);
    internal static void odt(DuctSizeIterator* n, ref DuctSizeIteratorProxy m) => NativeToManagedDuctSizeIterator(n, ref m);
    internal static void odv(DuctSizeSettingIterator* n, ref DuctSizeSettingIteratorProxy m) => NativeToManagedDuctSizeSettingIterator(n, ref m);
    internal static void ohx(FabricationPartSizeMap* n, ref FabricationPartSizeMapProxy m) => m = n == null ? null : new FabricationPartSizeMapProxy(n, false);
    internal static void oox(MEPHiddenLineSettingsElem* n, ref MEPHiddenLineSettingsProxy m) => NativeToManagedMepHiddenLineSettings(n, ref m);
    internal static void opa(RbsElectricalSystem* n, ref ElectricalSystemProxy m) => NativeToManagedElectricalSystem(n, ref m);
    internal static void opi(MEPSystemZoneData* n, ref SystemZoneDataProxy m) => NativeToManagedSystemZoneData(n, ref m);
    internal static void opl(MEPSystemZoneElementType* n, ref SystemZoneElementTypeProxy m) => NativeToManagedSystemZoneElementType(n, ref m);
    internal static void opo(MechanicalEquipmentSet* n, ref MechanicalEquipmentSetProxy m) => NativeToManagedMechanicalEquipmentSet(n, ref m);
    internal static void opr(MechanicalEquipmentSetType* n, ref MechanicalEquipmentSetTypeProxy m) => NativeToManagedMechanicalEquipmentSetType(n, ref m);
    internal static void oqa(PanelScheduleData* n, ref PanelScheduleDataProxy m) => NativeToManagedPanelScheduleData(n, ref m);
    internal static void oqh(PanelScheduleSheetInstance* n, ref PanelScheduleSheetInstanceProxy m) => NativeToManagedPanelScheduleSheetInstance(n, ref m);
    internal static void oqi(PanelScheduleView* n, ref PanelScheduleViewProxy m) => NativeToManagedPanelScheduleView(n, ref m);
    internal static void oql(PanelScheduleTemplate* n, ref PanelScheduleTemplateProxy m) => NativeToManagedPanelScheduleTemplate(n, ref m);
    internal static void oqp(TableSectionData* n, ref TableSectionDataProxy m) => NativeToManagedTableSectionData(n, ref m);
    internal static void org(PipeSegment* n, ref PipeSegmentProxy m) => NativeToManagedPipeSegment(n, ref m);
    internal static void orm(PrimarySizeCriterion* n, ref PrimarySizeCriterionProxy m) => NativeToManagedPrimarySizeCriterion(n, ref m);
    internal static void orq(RbsCableSize* n, ref CableSizeProxy m) => NativeToManagedCableSize(n, ref m);
    internal static void orv(RbsCableType* n, ref CableTypeProxy m) => NativeToManagedCableType(n, ref m);
    internal static void ory(RbsConductorInsulationMaterial* n, ref InsulationMaterialProxy m) => NativeToManagedInsulationMaterial(n, ref m);
    internal static void osb(RbsConductorMaterial* n, ref ConductorMaterialProxy m) => NativeToManagedConductorMaterial(n, ref m);
    internal static void ose(RbsConductorTemperatureRating* n, ref TemperatureRatingProxy m) => NativeToManagedTemperatureRating(n, ref m);
    internal static void osl(RbsConductorSize* n, ref ConductorSizeProxy m) => NativeToManagedConductorSize(n, ref m);
    internal static void osq(RbsConductorSizesElem* n, ref ConductorSizesSettingProxy m) => NativeToManagedConductorSizesSetting(n, ref m);
    internal static void osx(RoutingPreferenceManager* n, ref RoutingPreferenceManagerProxy m) => NativeToManagedRoutingPreferenceManager(n, ref m);
    internal static void ota(RbsDuctCurve* n, ref DuctProxy m) => NativeToManagedDuct(n, ref m);
    internal static void otd(RbsDuctInsulation* n, ref DuctInsulationProxy m) => NativeToManagedDuctInsulation(n, ref m);
    internal static void oti(RbsDuctLining* n, ref DuctLiningProxy m) => NativeToManagedDuctLining(n, ref m);
    internal static void otn(RbsDuctSettingsElem* n, ref DuctSettingsProxy m) => NativeToManagedDuctSettings(n, ref m);
    internal static void otq(RbsDuctSizesElem* n, ref DuctSizeSettingsProxy m) => NativeToManagedDuctSizeSettings(n, ref m);
    internal static void otw(RbsWireType* n, ref WireTypeProxy m) => NativeToManagedWireType(n, ref m);
    internal static void ouc(RbsFlexDuctCurve* n, ref FlexDuctProxy m) => m = n == null ? null : new FlexDuctProxy(n, false);
    internal static void ouf(RbsFlexPipeCurve* n, ref FlexPipeProxy m) => m = n == null ? null : new FlexPipeProxy(n, false);
    internal static void oun(RbsFluidType* n, ref FluidTypeProxy m) => m = n == null ? null : new FluidTypeProxy(n, false);
    internal static void ouv(RbsHvacSystem* n, ref MechanicalSystemProxy m) => m = n == null ? null : new MechanicalSystemProxy(n, false);
    internal static void ouy(RbsHvacSystemType* n, ref MechanicalSystemTypeProxy m) => m = n == null ? null : new MechanicalSystemTypeProxy(n, false);
    internal static void ovd(RbsPipeCurve* n, ref PipeProxy m) => m = n == null ? null : new PipeProxy(n, false);
    internal static void ovg(RbsPipeInsulation* n, ref PipeInsulationProxy m) => m = n == null ? null : new PipeInsulationProxy(n, false);
    internal static void ovl(RbsPipeScheduleType* n, ref PipeScheduleTypeProxy m) => m = n == null ? null : new PipeScheduleTypeProxy(n, false);
    internal static void ovo(RbsPipeSettingsElem* n, ref PipeSettingsProxy m) => m = n == null ? null : new PipeSettingsProxy(n, false);
    internal static void ovu(RbsPipingSystem* n, ref PipingSystemProxy m) => m = n == null ? null : new PipingSystemProxy(n, false);
    internal static void ovx(RbsPipingSystemType* n, ref PipingSystemTypeProxy m) => m = n == null ? null : new PipingSystemTypeProxy(n, false);

    // proxy to native, under the null rule above; a managed server is handed over as a handle the host keeps
    internal static void ManagedToNativeExternalServer(IExternalServerBase m, IExternalServer** n, ManagedProxyToNativeParameter c) { if (!NullToNative(m, (void**)n, c)) *n = (IExternalServer*)GCHandle.ToIntPtr(GCHandle.Alloc(m)); }
    internal static void oor(IExternalServerBase m, IExternalServer** n, ManagedProxyToNativeParameter c) => ManagedToNativeExternalServer(m, n, c);
    internal static void ManagedToNativePanelScheduleData(PanelScheduleDataProxy m, PanelScheduleData** n, ManagedProxyToNativeParameter c) { if (!NullToNative(m, (void**)n, c)) *n = (PanelScheduleData*)m.getNativeObjectAsPanelScheduleData(); }
    internal static void oqb(PanelScheduleDataProxy m, PanelScheduleData** n, ManagedProxyToNativeParameter c) => ManagedToNativePanelScheduleData(m, n, c);
    internal static void ManagedToNativePanelScheduleTemplate(PanelScheduleTemplateProxy m, PanelScheduleTemplate** n, ManagedProxyToNativeParameter c) { if (!NullToNative(m, (void**)n, c)) *n = (PanelScheduleTemplate*)m.getNativeObjectAsPanelScheduleTemplate(); }
    internal static void oqm(PanelScheduleTemplateProxy m, PanelScheduleTemplate** n, ManagedProxyToNativeParameter c) => ManagedToNativePanelScheduleTemplate(m, n, c);
    internal static void ManagedToNativeView(ViewProxy m, DBView** n, ManagedProxyToNativeParameter c) { if (!NullToNative(m, (void**)n, c)) *n = (DBView*)m.getNativeObjectAsDBView(); }
    internal static void oqg(ViewProxy m, DBView** n, ManagedProxyToNativeParameter c) => ManagedToNativeView(m, n, c);
    internal static void ManagedToNativeWireType(WireTypeProxy m, RbsWireType** n, ManagedProxyToNativeParameter c) { if (!NullToNative(m, (void**)n, c)) *n = (RbsWireType*)m.getNativeObjectAsRbsWireType(); }
    internal static void otx(WireTypeProxy m, RbsWireType** n, ManagedProxyToNativeParameter c) => ManagedToNativeWireType(m, n, c);
    internal static void oul(FluidTemperatureProxy m, RbsFluidTemperature** n, ManagedProxyToNativeParameter c) { if (!NullToNative(m, (void**)n, c)) *n = m.getNativeObjectAsRbsFluidTemperature(); }
    internal static void ouo(FluidTypeProxy m, RbsFluidType** n, ManagedProxyToNativeParameter c) { if (!NullToNative(m, (void**)n, c)) *n = (RbsFluidType*)m.getNativeObjectAsElement(); }

    // collections: a native array is a count and its items (object pointers, ids or coordinates)
    internal static void qbn(NativeXyzArray* n, ref IList<XYZProxy> m, _api_proxytype_tag_arr h) { var l = new List<XYZProxy>(n->Count); for (int i = 0; i < n->Count; i++) l.Add(new XYZProxy(n->Items[3 * i], n->Items[3 * i + 1], n->Items[3 * i + 2])); m = l; }
    internal static void qbl(ref IList<XYZProxy> m, NativeXyzArray* n, ManagedProxyToNativeParameter c, _api_proxytype_tag_arr h)
    {
        if (NullToNative(m, null, c)) return;
        n->Count = m.Count; n->Items = Alloc<double>(3 * m.Count);
        for (int i = 0; i < m.Count; i++) { n->Items[3 * i] = m[i].X; n->Items[3 * i + 1] = m[i].Y; n->Items[3 * i + 2] = m[i].Z; }
    }
    internal static void qam(ref IList<double> m, NativeDoubleArray* n, ManagedProxyToNativeParameter c, _api_proxytype_tag_arr h)
    {
        if (NullToNative(m, null, c)) return;
        n->Count = m.Count; n->Items = Alloc<double>(m.Count);
        for (int i = 0; i < m.Count; i++) n->Items[i] = m[i];
    }
    internal static void rgr(ImplBlock805* n, ref ICollection<ElementIdProxy> m, _api_proxytype_tag_set h) { var l = new List<ElementIdProxy>(n->Count); for (int i = 0; i < n->Count; i++) l.Add(new ElementIdProxy(n->Items[i])); m = l; }
    internal static void rhb(ref ICollection<ElementIdProxy> m, ImplBlock805* n, ManagedProxyToNativeParameter c, _api_proxytype_tag_set h)
    {
        if (NullToNative(m, null, c)) return;
        n->Count = m.Count; n->Items = Alloc<long>(m.Count);
        int i = 0; foreach (ElementIdProxy id in m) n->Items[i++] = id.Value;
    }
    internal static void rml(ref ICollection<MEPSizeProxy> m, ImplBlock817* n, ManagedProxyToNativeParameter c, _api_proxytype_tag_set h)
    {
        if (NullToNative(m, null, c)) return;
        n->Count = m.Count; n->Items = (void**)Alloc<nint>(m.Count);
        int i = 0; foreach (MEPSizeProxy size in m) n->Items[i++] = size.getNativeObjectAsMEPSize();
    }
    internal static void rnm(ImplBlock817* n, ref ICollection<MEPSizeProxy> m, _api_proxytype_tag_set h) => m = Read(n->Items, n->Count, p => new MEPSizeProxy((void*)p, false));
    internal static void rlo(ImplBlock815* n, ref ISet<ElectricalSystemProxy> m, _api_proxytype_tag_set h) => m = new HashSet<ElectricalSystemProxy>(Read(n->Items, n->Count, p => new ElectricalSystemProxy((RbsElectricalSystem*)p, false)));
    internal static void rmf(NativePipeFittingConnectorArray* n, ref IList<PipeFittingAndAccessoryConnectorDataProxy> m, _api_proxytype_tag_ownerarr h) => m = Read(n->Items, n->Count, p => new PipeFittingAndAccessoryConnectorDataProxy((void*)p, true));
    internal static void rmh(NativePipeFittingPressureDropArray* n, ref IList<PipeFittingAndAccessoryPressureDropItemProxy> m, _api_proxytype_tag_arr h) => m = Read(n->Items, n->Count, p => new PipeFittingAndAccessoryPressureDropItemProxy((void*)p, false));
    internal static void rmm(NativeCableSizeArray* n, ref IList<CableSizeProxy> m, _api_proxytype_tag_arr h) => m = Read(n->Items, n->Count, p => new CableSizeProxy((void*)p, false));
    internal static void rmp(NativeConductorMaterialArray* n, ref IList<ConductorMaterialProxy> m, _api_proxytype_tag_arr h) => m = Read(n->Items, n->Count, p => new ConductorMaterialProxy((void*)p, false));
    internal static void rmq(NativeTemperatureRatingArray* n, ref IList<TemperatureRatingProxy> m, _api_proxytype_tag_arr h) => m = Read(n->Items, n->Count, p => new TemperatureRatingProxy((void*)p, false));
    internal static void rmr(NativeInsulationMaterialArray* n, ref IList<InsulationMaterialProxy> m, _api_proxytype_tag_arr h) => m = Read(n->Items, n->Count, p => new InsulationMaterialProxy((void*)p, false));
    internal static void rms(NativeConductorSizeArray* n, ref IList<ConductorSizeProxy> m, _api_proxytype_tag_arr h) => m = Read(n->Items, n->Count, p => new ConductorSizeProxy((void*)p, false));
}
