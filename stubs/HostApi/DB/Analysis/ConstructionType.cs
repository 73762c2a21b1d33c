// Stand-in for the CAD host's data-model API: ConstructionType, the building parts a construction set assigns constructions to.
namespace Autodesk.Revit.DB.Analysis
{
    public enum ConstructionType
    {
        ExteriorWall,
        InteriorWall,
        Slab,
        Roof,
        Floor,
        Door,
        ExteriorWindow,
        InteriorWindow,
        Skylight,
        UndergroundWall,
        Ceiling,
        NumConstructionTypes
    }
}
