// Stand-in for the vendor's generated documents (v3) client: ConstructionDocsV3Client, over the typed HttpClient.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.ConstructionDocsV3.Generated.Client
{
    public class ConstructionDocsV3Client : IConstructionDocsV3Client
    {
        private readonly HttpClient _httpClient;

        public ConstructionDocsV3Client(HttpClient httpClient)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        public Task<StorageResponse> CreateStorageAsync(Guid projectId, CreateStorageRequest body, CancellationToken cancellationToken)
        {
            if (body == null)
                throw new ArgumentNullException(nameof(body));
            return JsonSender.SendAsync<StorageResponse>(_httpClient, HttpMethod.Post, $"projects/{projectId}/storage", body, null, cancellationToken);
        }
    }
}
