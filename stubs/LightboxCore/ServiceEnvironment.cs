// Stands in for the association engine library: ServiceEnvironment, which cloud environment the services talk to.
namespace LightboxCore
{
    public enum ServiceEnvironment
    {
        Production,
        Staging,
        Accepted,
        Development
    }
}
