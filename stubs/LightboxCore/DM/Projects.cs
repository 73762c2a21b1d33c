// Stands in for the association engine library: Projects, a data-management service answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Projects
    {
    }
}
