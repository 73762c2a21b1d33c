// Stands in for the association engine library: IForgeGateway, the engine's way to the cloud derivative service.
using System.IO;
using System.Threading.Tasks;
using LightboxCore.Derivatives;

namespace LightboxCore.Services
{
    public interface IForgeGateway
    {
        Task<Manifest> GetVersionManifest(string base64VersionId, string region);
        Task<MemoryStream> GetDerivativeStream(string base64VersionId, string derivativeUrn, string region);
    }
}
