/*
 * Looks up the id of a tenant's group named everyone by sending a GET to the tenant's groups
 * endpoint with a name filter, then reading the id of the first entry in the JSON results array. A
 * missing response, non-success status, null body or empty results each raises
 * ParameterServiceClientException with -1 and no inner exception.
 */
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ParameterServiceClient
{
    /// <summary>
    /// Authentication client implements <see cref="IAuthernticationClient"/>.
    /// </summary>
    internal class AuthernticationClient : IAuthernticationClient
    {
        /// <summary>
        /// Used for every request; the relative URIs built here only resolve if this client has a
        /// BaseAddress.
        /// </summary>
        private HttpClient _httpClient;

        /// <summary>
        /// Create a new instance of the authentication client.
        /// </summary>
        /// <param name="httpClient">An instance of <see cref="HttpClient"/></param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="httpClient"/> is null.</exception>
        public AuthernticationClient(HttpClient httpClient)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        /// <inheritdoc />
        public async Task<string> GetAccountEveryoneUserGroupIdAsync(
            string tenantId,
            CancellationToken cancellationToken)
        {
            if (tenantId == null)
                throw new ArgumentNullException(nameof(tenantId));

            
            // For tenant abc the request path is tenants/abc/groups?filter[name]=everyone.
            var uri = new Uri($"tenants/{tenantId}/groups?filter[name]=everyone", UriKind.Relative);
        
            var response = await _httpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (response == null || response.Content == null)
            {
                throw new ParameterServiceClientException($"Failed to retrive everyone group for tenant {tenantId}: no response or no response content.", -1, null);
            }
            
            if (response.IsSuccessStatusCode == false)
            {
                throw new ParameterServiceClientException($"Failed to retrive everyone group for tenant {tenantId}: {response.ReasonPhrase} [{(int)response.StatusCode}]", -1, null);
            }

            var content =  await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (content == null)
            {
                throw new ParameterServiceClientException($"Failed to retrive everyone group for tenant {tenantId}: empty response content.", -1, null);
            }
            // Parse throws if the body is not a JSON object, and that exception is not wrapped.
            var json = JObject.Parse(content);

            // If results is absent or not an array, the cast gives null and control falls through
            // to the no-group exception.
            var items = json["results"] as JArray;
            if (items != null && items.Count > 0)
            {
                // Only the first match is used; if it has no id property the method returns null
                // instead of throwing.
                return items[0]["id"]?.ToString();
            }

            throw new ParameterServiceClientException($"Failed to retrive everyone group for tenant {tenantId}: no group found.", -1, null);
        }
    }
}
