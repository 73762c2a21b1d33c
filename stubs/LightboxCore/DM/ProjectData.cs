// Stands in for the association engine library: ProjectData, a project in a data-management answer.
namespace LightboxCore.DM
{
    public class ProjectData : ResourceData
    {
    }
}
