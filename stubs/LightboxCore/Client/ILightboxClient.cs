// Stands in for the association engine library: ILightboxClient, the host application's side of the engine.
namespace LightboxCore.Client
{
    public interface ILightboxClient
    {
        IForgeApiConfiguration ForgeAPIConfiguration { get; }
    }
}
