// Stand-in for the CAD host's native core compiled into part 078: the native structs its proxies point at. Opaque: only the weak link's target is read.
internal struct DiscardedObjectsHospice { }
internal struct DiscardedObjectsHospiceHolder { }
internal struct ExtElemChangeBeamSectionRegistry { }
internal struct ExtElemChangeBeamSectionRegistryWeakPtr { }
internal struct ExtElemChangeBeamSectionWeakPtr { }
internal struct FITManager { }
internal struct FITManagerWeakPtr { }
internal struct FITRunnerWeakPtr { }
internal struct FramingProfileServiceData { }
internal struct FramingProfileServiceDataWeakPtr { }
internal struct HoleDefinitionServiceData { }
internal struct HoleDefinitionServiceDataWeakPtr { }
internal struct IExtElemChangeBeamSection { }
internal struct IFITRunner { }
internal unsafe struct ProxyLink { internal void* Target; }
