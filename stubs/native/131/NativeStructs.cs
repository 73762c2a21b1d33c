// Stand-in for the CAD host's native core compiled into part 131: the native structs its proxies point at. Opaque: only the weak link's target is read.
internal struct BasicGeolocation { }
internal struct CreateGeolocationData { }
internal struct DerivedGeolocation { }
internal struct EngineeringGeolocation { }
internal struct GeographicalCoordinate { }
internal struct GeographicalCoordinateHandle { }
internal struct GeolocationBase { }
internal struct GeolocationBoundingBox { }
internal struct GeolocationBoundingBoxHandle { }
internal struct GeolocationData { }
internal struct GeolocationDataHandle { }
internal struct GeolocationJsonRecord { }
internal struct GeolocationJsonRecordHandle { }
internal unsafe struct ProxyLink { internal void* Target; }
internal struct DiscardedObjectsHospice { }
internal struct DiscardedObjectsHospiceHolder { }
