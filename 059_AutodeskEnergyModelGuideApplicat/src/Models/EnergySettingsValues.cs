using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;

namespace Autodesk.EnergyModelGuide.Application.Models;

public class EnergySettingsValues
{
    /// <summary>
    /// The null! initialisers mean these references are null until the values are filled in;
    /// readers must not rely on them being set.
    /// </summary>
    public ElementId Phase { get; set; } = null!;

    /// <summary>
    /// Uses the same units as Global.DefaultPerimeterZoneDepth, whose default is 20.
    /// </summary>
    public double PerimeterDepth { get; set; }

    public bool PerimeterIsDivided { get; set; }

    public ElementId GroundFloorLevel { get; set; } = null!;

    /// <summary>
    /// The percentage of the wall area that is glass for conceptual masses under 3 floors when creating an energy model
    /// </summary>
    public double ConceptualPercentageGlazing { get; set; }

    /// <summary>
    /// The construction used for overall EAM surface type category exterior wall
    /// </summary>
    public string SchematicTypeExteriorWall { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category roof
    /// </summary>
    public string SchematicTypeRoof { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category interior wall
    /// </summary>
    public string SchematicTypeInteriorWall { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category floor
    /// </summary>
    public string SchematicTypeFloor { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category slab on grade
    /// </summary>
    public string SchematicTypeSlab { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category skylight
    /// </summary>
    public string SchematicTypeSkylight { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category glazing
    /// </summary>
    public string SchematicTypeGlazing { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category underground wall
    /// </summary>
    public string SchematicTypeUndergroundWall { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category ceiling
    /// </summary>
    public string SchematicTypeCeiling { get; set; } = null!;

    /// <summary>
    /// The construction used for overall EAM surface type category door
    /// </summary>
    public string SchematicTypeDoor { get; set; } = null!;

    public bool UseDetailedElements { get; set; }

    /// <summary>
    /// Uses the Revit gbXML building type enumeration directly, so stored values follow that enum.
    /// </summary>
    public gbXMLBuildingType BuildingType { get; set; }

    /// <summary>
    /// Expected to lie between Global.MinAnalyticalResolution and Global.MaxAnalyticalResolution,
    /// moving in steps of 0.25.
    /// </summary>
    public double AnalyticalResolution { get; set; }
}
