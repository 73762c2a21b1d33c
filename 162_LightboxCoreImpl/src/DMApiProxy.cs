/*
 * Makes GET requests for hubs, projects, items and versions and turns the JSON answers into model
 * objects. The base address is chosen once, in the constructor, from the service environment. Each
 * call builds its path with escaped ids and goes through GetAsync. GetAsync asks the token getter
 * afresh for every request and turns transport errors and error statuses into ApiRequestException,
 * and unreadable bodies into DeserializationException.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using LightboxCore;
using LightboxCore.DM;
using Version = LightboxCore.DM.Version;
using Newtonsoft.Json;

namespace LightboxCoreImpl
{
    /// <summary>
    /// Data-management requests (hubs, projects, items, versions) to the environment's host, with
    /// the token the getter gives at each call.
    /// </summary>
    public class DMApiProxy : IDMApiProxy
    {
        /// <summary>
        /// One HttpClient is shared by all instances. The token is put on each request, not on the
        /// client's default headers, so proxies with different getters can share the client.
        /// </summary>
        private static readonly HttpClient _http = new HttpClient();
        private readonly Func<string> _getToken;

        public string BasePath { get; }

        public DMApiProxy(ServiceEnvironment environment, Func<string> getToken)
        {
            _getToken = getToken;
            // Staging and Accepted map to the same host, and any environment not listed goes to
            // the last one.
            BasePath = environment switch
            {
                ServiceEnvironment.Staging => "https://developer-stg.api.autodesk.com",
                ServiceEnvironment.Accepted => "https://developer-stg.api.autodesk.com",
                ServiceEnvironment.Development => "https://developer-dev.api.autodesk.com",
                _ => "https://developer.api.autodesk.com",
            };
        }

        public Task<Account> GetAccountAsync(string accountId) => GetAsync<Account>($"/project/v1/hubs/{E(accountId)}");

        public Task<Projects> GetProjectsAsync(string hubId) => GetAsync<Projects>($"/project/v1/hubs/{E(hubId)}/projects");

        public Task<Project> GetProjectAsync(string hubId, string projectId) => GetAsync<Project>($"/project/v1/hubs/{E(hubId)}/projects/{E(projectId)}");

        public Task<Item> GetItemAsync(string projectId, string itemId, bool includePathInProject) =>
            GetAsync<Item>($"/data/v1/projects/{E(projectId)}/items/{E(itemId)}" + (includePathInProject ? "?includePathInProject=true" : ""));

        public Task<Version> GetVersionAsync(string projectId, string versionId) => GetAsync<Version>($"/data/v1/projects/{E(projectId)}/versions/{E(versionId)}");

        public Task<Versions> GetItemVersionsAsync(string projectId, string itemId) => GetAsync<Versions>($"/data/v1/projects/{E(projectId)}/items/{E(itemId)}/versions");

        /// <summary>
        /// A null id becomes an empty path segment instead of throwing, and escaping keeps a slash
        /// or question mark inside an id from changing the path.
        /// </summary>
        private static string E(string s) => Uri.EscapeDataString(s ?? string.Empty);

        private async Task<T> GetAsync<T>(string path)
        {
            string body;
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Get, BasePath + path))
                {
                    // A null getter, or a null or empty token, sends the request without an
                    // Authorization header.
                    string token = _getToken?.Invoke();
                    if (!string.IsNullOrEmpty(token))
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    using (var response = await _http.SendAsync(request))
                    {
                        body = await response.Content.ReadAsStringAsync();
                        // The error message holds the status, reason and path but not the body;
                        // for example, a 404 gives "404 Not Found: /project/v1/hubs/x".
                        if (!response.IsSuccessStatusCode)
                            throw new ApiRequestException((int)response.StatusCode, $"{(int)response.StatusCode} {response.ReasonPhrase}: {path}");
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                // Status 0 marks a request that got no answer at all.
                throw new ApiRequestException(0, ex.Message, ex);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(body);
            }
            catch (JsonException ex)
            {
                throw new DeserializationException(ex.Message, ex);
            }
        }
    }
}
