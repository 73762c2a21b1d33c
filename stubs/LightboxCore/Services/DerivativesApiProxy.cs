// Stands in for the association engine library: DerivativesApiProxy, the cloud derivative service's client. No service is reached here: every call fails as an unreachable service does.
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using LightboxCore.Derivatives;

namespace LightboxCore.Services
{
    public class DerivativesApiProxy : IDerivativesApiProxy
    {
        public Task<Manifest> GetManifestAsync(string base64VersionId, string region)
        {
            return Task.FromException<Manifest>(new HttpRequestException("The derivative service is not reachable."));
        }

        public Task<MemoryStream> GetDerivativeAsync(string base64VersionId, string derivativeUrn, string region)
        {
            return Task.FromException<MemoryStream>(new HttpRequestException("The derivative service is not reachable."));
        }
    }
}
