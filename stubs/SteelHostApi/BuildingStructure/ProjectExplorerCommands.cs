// Stand-in for the steel host's managed API: the building-structure model: ProjectExplorerCommands.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class ProjectExplorerCommands
    {
    }
}
