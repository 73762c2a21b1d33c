// Stands in for the association engine library: IForgeApiConfiguration, how the client reaches the cloud services.
namespace LightboxCore.Client
{
    public interface IForgeApiConfiguration
    {
        string AccessToken { get; }
        ServiceEnvironment Environment { get; }
        double Timeout { get; }
    }
}
