// Stand-in for the steel host's managed API: the building-structure model: BuildingStructureObject.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureObject
    {
    }
}
