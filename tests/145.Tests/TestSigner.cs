using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace VendorClients.Tests
{
    /// <summary>Signs each request with a fixed bearer token.</summary>
    sealed class TestSigner : IRestRequestSigner
    {
        public Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", "test-token");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Never reports a refreshed credential.
        /// </summary>
        public Task<bool> RefreshAsync(CancellationToken cancellationToken) => Task.FromResult(false);

        /// <summary>
        /// path defaults to null, leaving the host without a path.
        /// </summary>
        public static RestClientOptions Options(int port, string path = null) => new RestClientOptions
        {
            Host = new UriFragment { Scheme = "http", Host = "127.0.0.1", Port = port, Path = path },
            Authorization = new AuthorizationOptions { SignerType = RequestSignerType.Custom, CustomSigner = new TestSigner() }
        };
    }
}
