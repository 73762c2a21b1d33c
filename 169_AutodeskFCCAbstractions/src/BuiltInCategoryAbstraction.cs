namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Mirrors host category names by name; members are matched by name, so do not rename them.
    /// </summary>
    public enum BuiltInCategoryAbstraction
    {
        /// <summary>
        /// Values are implicit and follow declaration order, so inserting or reordering members
        /// changes any stored numeric value.
        /// </summary>
        OST_AbutmentFoundations,
        OST_AbutmentPiles,
        OST_AbutmentWalls,
        OST_ApproachSlabs,
        OST_BridgeCables,
        OST_BridgeDecks,
        OST_BridgeFraming,
        OST_BridgeArches,
        OST_BridgeFramingCrossBracing,
        OST_BridgeFramingDiaphragms,
        OST_BridgeGirders,
        OST_BridgeFramingTrusses,
        OST_Columns,
        OST_Doors,
        OST_Entourage,
        OST_Floors,
        OST_GenericModel,
        OST_Ramps,
        OST_Roofs,
        OST_Stairs,
        OST_Walls,
        OST_Windows,
        OST_CurtainWallPanels,
        OST_Curtain_Systems,
        OST_CurtainWallMullions,
        OST_CurtainGrids,
        OST_CurtainGridsCurtaSystem,
        OST_CurtainGridsRoof,
        OST_CurtainGridsSystem,
        OST_CurtainGridsWall,
        OST_Mass,
        OST_MassExteriorWall,
        OST_MassFloor,
        OST_MassGlazing,
        OST_MassInteriorWall,
        OST_MassRoof,
        OST_MassSkylights,
        OST_Railings,
        OST_RailingBalusterRail,
        OST_RailingHandRail,
        OST_RailingSupport,
        OST_RailingTermination,
        OST_RailingTopRail,
        OST_RoofSoffit,
        OST_Gutter,
        OST_Fascia,
        OST_StructuralColumns,
        OST_StructuralFraming,
        OST_Cornices,
        OST_Site,
        OST_Toposolid,
        OST_Topography,
        OST_Subdivision,
        OST_Coordination_Model,
    }
}
