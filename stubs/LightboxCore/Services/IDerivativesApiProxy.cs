// Stands in for the association engine library: IDerivativesApiProxy, the derivative service's client.
using System.IO;
using System.Threading.Tasks;
using LightboxCore.Derivatives;

namespace LightboxCore.Services
{
    public interface IDerivativesApiProxy
    {
        Task<Manifest> GetManifestAsync(string base64VersionId, string region);
        Task<MemoryStream> GetDerivativeAsync(string base64VersionId, string derivativeUrn, string region);
    }
}
