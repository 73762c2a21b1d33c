// Stand-in for the steel host's managed API: the building-structure model: ProjectExplorerInquirer.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class ProjectExplorerInquirer
    {
    }
}
