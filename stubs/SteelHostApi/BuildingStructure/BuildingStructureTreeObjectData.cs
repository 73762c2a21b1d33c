// Stand-in for the steel host's managed API: the building-structure model: BuildingStructureTreeObjectData.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureTreeObjectData
    {
    }
}
