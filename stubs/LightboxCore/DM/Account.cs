// Stands in for the association engine library: Account, a data-management service answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Account
    {
    }
}
