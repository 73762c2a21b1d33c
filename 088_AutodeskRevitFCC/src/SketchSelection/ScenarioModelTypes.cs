using Autodesk.Revit.FCC.FormaConnected;

namespace Autodesk.Revit.FCC.SketchSelection;

/// <summary>
/// Well-known keys and helpers for scenario representation custom data used by sketch selection.
/// </summary>
public static class ScenarioModelTypes
{
    /// <summary>
    /// Custom data key for the scenario model type (e.g. <c>terrain</c>, <c>tile</c>, building, parcel, road, tree).
    /// </summary>
    public const string PropertyKey = "ScenarioModelType";

    public const string Tile = "tile";
    public const string Terrain = "terrain";
    public const string TerrainRepresentation = "terrainRepresentation";
    public const string BuildingRepresentation = "buildingRepresentation";
    public const string ParcelRepresentation = "parcelRepresentation";
    public const string RoadRepresentation = "roadRepresentation";
    public const string TreeRepresentation = "treeRepresentation";

    /// <summary>
    /// Maps a <see cref="PropertyKey"/> value string to its corresponding flag of <see cref="SupportedDataType"/>.
    /// Matching is by substring so that e.g. "buildingRepresentation" and "terrainRepresentation" are covered.
    /// </summary>
    /// <param name="value">Value of custom data <see cref="PropertyKey"/> from a scenario representation.</param>
    /// <returns>The matching <see cref="SupportedDataType"/> flag, or <see cref="SupportedDataType.None"/>.</returns>
    public static SupportedDataType ToScenarioModelType(string value)
    {
        // Null and empty both map to None, so callers need no separate guard before passing raw
        // custom data.
        if (string.IsNullOrEmpty(value))
            return SupportedDataType.None;
        // Order matters: checks run top to bottom and the first substring hit wins, so a value
        // containing both "terrain" and "building" resolves to Terrain. Reordering changes
        // results.
        if (value.Contains(SupportedDataType.Terrain.ToString()) || value.Contains(Terrain) || value.Contains(TerrainRepresentation) || value.Contains(Tile))
            return SupportedDataType.Terrain;
        // SupportedDataType.Buildings.ToString() yields "Buildings"; matching is case-sensitive,
        // so "buildings" only matches via BuildingRepresentation.
        if (value.Contains(SupportedDataType.Buildings.ToString()) || value.Contains(BuildingRepresentation))
            return SupportedDataType.Buildings;
        if (value.Contains(SupportedDataType.Roads.ToString()) || value.Contains(RoadRepresentation))
            return SupportedDataType.Roads;
        if (value.Contains(SupportedDataType.Parcels.ToString()) || value.Contains(ParcelRepresentation))
            return SupportedDataType.Parcels;
        // Vegetation is reached by its enum name or "treeRepresentation"; a bare "tree" value
        // returns None.
        if (value.Contains(SupportedDataType.Vegetation.ToString()) || value.Contains(TreeRepresentation))
            return SupportedDataType.Vegetation;
        return SupportedDataType.None;
    }
}
