// Stands in for the association engine library: ForgeAPIGateway, passes the engine's derivative requests to a client.
using System;
using System.IO;
using System.Threading.Tasks;
using LightboxCore.Derivatives;

namespace LightboxCore.Services
{
    public class ForgeAPIGateway : IForgeGateway
    {
        private readonly IDerivativesApiProxy _proxy;

        public ForgeAPIGateway(IDerivativesApiProxy proxy)
        {
            _proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
        }

        public Task<Manifest> GetVersionManifest(string base64VersionId, string region)
        {
            return _proxy.GetManifestAsync(base64VersionId, region);
        }

        public Task<MemoryStream> GetDerivativeStream(string base64VersionId, string derivativeUrn, string region)
        {
            return _proxy.GetDerivativeAsync(base64VersionId, derivativeUrn, region);
        }
    }
}
