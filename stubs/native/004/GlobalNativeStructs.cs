// Stand-in for the CAD host's native core: the native structs part 004 names as global::X; opaque, nothing reads their fields.
internal struct DuctFittingAndAccessoryPressureDropData { }
internal struct DuctPressureDropData { }
internal struct DuctPressureDropDataWeakLink { }
internal struct ElectricalDemandFactorValue { }
internal struct ElectricalDemandPowerCalculationDetailsData { }
internal struct ElectricalDemandPowerCalculationDetailsDataWeakLink { }
internal struct ElectricalEquipment { }
internal struct ElectricalLoadClassificationsData { }
internal struct ElectricalLoadClassificationsDataWeakLink { }
internal struct FabricationItemFile { }
internal struct FabricationItemFileWeakLink { }
internal struct MEPModel { }
internal struct DiscardedObjectsHospice { }
internal unsafe struct ProxyLink { internal void* Target; }
