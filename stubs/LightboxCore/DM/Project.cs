// Stands in for the association engine library: Project, a data-management service answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Project
    {
    }
}
