// Stands in for the association engine library: Project, a data-management answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Project
    {
        public ProjectData Data { get; set; }
    }
}
