// Stands in for the association engine library: Account, a data-management answer (JSON:API shape).
namespace LightboxCore.DM
{
    public class Account
    {
        public ResourceData Data { get; set; }
    }
}
