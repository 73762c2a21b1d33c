// Stand-in for the vendor's generated issues client (v1): AccIssuesV1Client, the issue calls over the typed HttpClient, JSON in and out.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public class AccIssuesV1Client : IAccIssuesV1Client
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };

        private readonly HttpClient _httpClient;

        public AccIssuesV1Client(HttpClient httpClient)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        public Task<IssueResponseDefinition> AddIssueAsync(string region, Guid projectId, CreateIssueMinimalDefinition body, string viewName, CancellationToken cancellationToken)
        {
            if (body == null)
                throw new ArgumentNullException(nameof(body));
            var request = Create(HttpMethod.Post, $"projects/{projectId}/issues", body);
            if (!string.IsNullOrEmpty(region))
                request.Headers.TryAddWithoutValidation("x-ads-region", region);
            if (!string.IsNullOrEmpty(viewName))
                request.Headers.TryAddWithoutValidation("x-ads-view-name", Uri.EscapeDataString(viewName));
            return SendAsync<IssueResponseDefinition>(request, cancellationToken);
        }

        public Task<IssueResponseDefinition> PatchIssueAsync(Guid projectId, Guid issueId, UpdateIssueDefinition body, CancellationToken cancellationToken)
        {
            if (body == null)
                throw new ArgumentNullException(nameof(body));
            return SendAsync<IssueResponseDefinition>(Create(HttpMethod.Patch, $"projects/{projectId}/issues/{issueId}", body), cancellationToken);
        }

        private static HttpRequestMessage Create(HttpMethod method, string path, object body) => new HttpRequestMessage(method, new Uri(path, UriKind.Relative))
        {
            Content = new StringContent(JsonConvert.SerializeObject(body, Settings), Encoding.UTF8, "application/vnd.api+json")
        };

        private async Task<T> SendAsync<T>(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using (request)
            using (var response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
            {
                var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw new ApiException("The HTTP status code of the response was not expected", (int)response.StatusCode, text);
                return JsonConvert.DeserializeObject<T>(text, Settings);
            }
        }
    }
}
