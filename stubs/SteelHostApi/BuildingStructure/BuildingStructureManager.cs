// Stand-in for the steel host's managed API: the building-structure model: BuildingStructureManager.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureManager
    {
    }
}
