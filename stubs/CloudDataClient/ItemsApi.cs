// Stands in for the cloud data-management API client: ItemsApi, GETs {base}/data/v1/projects/{p}/items/{i}/versions with the bearer token.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Autodesk.Forge.Client;
using Autodesk.Forge.Model;
using Newtonsoft.Json.Linq;

namespace Autodesk.Forge
{
    public class ItemsApi : IItemsApi
    {
        private static readonly HttpClient _http = new HttpClient();

        public Configuration Configuration { get; }

        public ItemsApi(string basePath)
        {
            Configuration = new Configuration { BasePath = basePath };
        }

        /// <summary>
        /// The SDK method also takes optional filter and page arguments, sent as query parameters;
        /// this stub takes only the two ids and sends no query string.
        /// </summary>
        public async Task<ApiResponse<dynamic>> GetItemVersionsAsyncWithHttpInfo(string projectId, string itemId)
        {
            if (projectId == null)
                throw new ApiException(400, "Missing required parameter 'projectId' when calling ItemsApi->GetItemVersions");
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling ItemsApi->GetItemVersions");
            string url = $"{Configuration.BasePath?.TrimEnd('/')}/data/v1/projects/{Uri.EscapeDataString(projectId)}/items/{Uri.EscapeDataString(itemId)}/versions";
            using (var request = new HttpRequestMessage(HttpMethod.Get, url))
            {
                if (!string.IsNullOrEmpty(Configuration.AccessToken))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Configuration.AccessToken);
                using (var response = await _http.SendAsync(request))
                {
                    string body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        throw new ApiException((int)response.StatusCode, "Error calling GetItemVersions: " + body);
                    dynamic data = DynamicDictionary.FromJson(JObject.Parse(body));
                    return new ApiResponse<dynamic>((int)response.StatusCode, data);
                }
            }
        }
    }
}
