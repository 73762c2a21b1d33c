/*
 * Holds the constructions available for one analytical construction category together with the one
 * currently chosen, which may be null. SchematicTypesJson keeps one construction name per surface
 * category as plain strings, each defaulting to empty.
 */
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.EnergyModelGuide.Application.Models;

public class SchematicTypes
{
    public ConstructionType ConstructionType { get; set; }

    public ICollection<Construction> Constructions { get; set; }

    public Construction? CurrentConstruction { get; set; }

    public SchematicTypes(ConstructionType category, ICollection<Construction> constructions, Construction? currentConstruction)
    {
        ConstructionType = category;
        Constructions = constructions;
        CurrentConstruction = currentConstruction;
    }

    /// <summary>
    /// Names come back in the collection's order with duplicates kept; an empty collection yields
    /// an empty list.
    /// </summary>
    public List<string> GetConstructionNames()
    {
        return Constructions
            .Select(c => c.Name)
            .ToList();
    }
}

internal class SchematicTypesJson
{
    public string ExteriorWall { get; set; } = string.Empty;

    public string Roof { get; set; } = string.Empty;

    public string InteriorWall { get; set; } = string.Empty;

    public string Floor { get; set; } = string.Empty;

    public string Slab { get; set; } = string.Empty;

    public string Skylight { get; set; } = string.Empty;

    public string Glazing { get; set; } = string.Empty;

    public string UndergroundWall { get; set; } = string.Empty;

    public string Ceiling { get; set; } = string.Empty;

    public string Door { get; set; } = string.Empty;
}
