// Stands in for the association engine library: Versions, a data-management service answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Versions
    {
    }
}
