// Stands in for the association engine library: Version, a data-management service answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Version
    {
    }
}
