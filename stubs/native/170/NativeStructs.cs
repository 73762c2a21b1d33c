// Stand-in for the CAD host's native core compiled into part 170: the native structs its proxies point at. Opaque unless a field is named.
internal struct aek { }
internal struct AnalyticalPropertiesCell { }
internal struct aok { }
internal struct cax { }
internal struct cbz { }
internal struct CellWeakPointer { }
internal struct CompoundStructure { }
internal struct ContourSettingCellBase { }
internal struct ContourSettingItem { }
internal struct ControlledConstDocAccess { }
internal struct CreaseWeakPointer { }
internal struct CurtainGridLine { }
internal struct CurtaSystem { }
internal struct CurtaSystemAttr { }
internal struct CurtaSystemBase { }
internal struct DefaultDivideSettings { }
internal struct DisableAnalyticalModelCB { }
internal struct DiscardedObjectsHospice { }
internal struct DividedSurface { }
internal struct EdgeSlabAttr { }
internal struct EditorWeakPointer { }
internal struct FaceToposolid { }
internal struct FaceWall { }
internal struct FasciaAttr { }
internal struct Floor { }
internal struct FloorAttributes { }
internal struct GCHandleStruct { }
internal struct GutterAttr { }
internal struct Hospicable { }
internal struct HostObj { }
internal struct HostObjAttr { }
internal struct InteriorElev { }
internal struct IntersectingElementData { }
internal struct OpeningBase { }
internal struct Pick { }
internal struct ProfileRoof { }
internal struct ReferenceableClass { }
internal struct Roof { }
internal struct RoofAttributesBase { }
internal struct RoofBase { }
internal struct SlabShapeCreaseHandle { }
internal struct SlabShapeVertexHandle { }
internal struct SSEPointVisibilitySettings { }
internal struct StructuralWallUsageFilter { }
internal struct SweepHost { }
internal struct SweepHostAttr { }
internal struct Toposolid { }
internal struct ToposolidType { }
internal struct VertexWeakPointer { }
internal struct VWall { }
internal struct WallFoundation { }
internal struct WallFoundationType { }
internal struct WallPlacementPostProcessingServiceData { }
internal struct WallSweep { }
internal struct WallSweepInfo { }
internal struct WallType { }
internal struct Word64Slot093 { }
internal struct ye { }

/// <summary>A weak link: the address of the object it refers to (the weak pointer types are links).</summary>
internal unsafe struct ProxyLink { internal void* Target; }

/// <summary>A crease or vertex of a slab's shape: its editor and its entity id there.</summary>
internal unsafe struct SlabShapeCrease { internal SlabShapeEditor* Editor; internal int Id; }
internal unsafe struct SlabShapeVertex { internal SlabShapeEditor* Editor; internal int Id; }

/// <summary>A boxed native value: eight bytes copied as they are.</summary>
internal struct NativeBoxData { internal long Data; }

internal struct am { internal struct IWallPlacementPostProcessingServerBridgeCreatorConstructor { } }
internal struct crs { internal struct cep { } }
internal struct GTransformStack { internal struct GTransformData { } }

namespace std
{
    internal struct cbj { }
    internal struct cff { }
}
