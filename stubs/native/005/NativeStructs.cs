// Stand-in for the CAD host's native core compiled into part 005: the native structs its proxies point at. Opaque unless a field is named.
internal struct bzi { }
internal struct ColumnAttachment { }
internal struct ControlledDocAccess { }
internal struct DiscardedObjectsHospice { }
internal struct DiscardedObjectsHospiceHolder { }
internal struct FamilyInstance { }
internal struct FamilySymbol { }

/// <summary>A weak link: the address of the object it refers to (the weak pointer types are links).</summary>
internal unsafe struct ProxyLink { internal void* Target; }

/// <summary>A native string: its UTF-16 characters, ending in a zero.</summary>
internal unsafe struct AString { internal char* Chars; }

/// <summary>A family's placement reference; only its name is read.</summary>
internal struct FamilyPointPlacementReference { internal AString Name; }
