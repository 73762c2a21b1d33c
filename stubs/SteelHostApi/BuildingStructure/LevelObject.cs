// Stand-in for the steel host's managed API: the building-structure model: LevelObject.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class LevelObject
    {
    }
}
