/*
 * Resolves an account's tenant id by sending a GET for the account with its fields limited to
 * tenantId, then returning that property from the JSON body. A missing response, non-success
 * status or null body raises ParameterServiceClientException with -1 and no inner exception.
 */
using System;
using System.Threading.Tasks;
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ParameterServiceClient
{
    /// <summary>
    /// BIM 360 administration client implements <see cref="IBim360AdministrationClient"/>.
    /// </summary>
    internal class Bim360AdministrationClient : IBim360AdministrationClient
    {
        /// <summary>
        /// Set once in the constructor; the relative account URI resolves against its BaseAddress.
        /// </summary>
        private readonly HttpClient _httpClient;

        /// <summary>
        /// Create a new instance of the lighweight bim360 administration client.
        /// </summary>
        /// <param name="httpClient">An instance of <see cref="HttpClient"/></param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="httpClient"/> is null.</exception>
        public Bim360AdministrationClient(HttpClient httpClient)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        /// <inheritdoc />
        public async Task<string> GetAccountTenantIdAsync(
            Guid accountId,
            CancellationToken cancellationToken)
        {
            if (accountId.ToString() == null)
                throw new ArgumentNullException(nameof(accountId));

            // {baseUrl}/accounts/{{accountId}}?fields=tenantId
            var uri = new Uri($"accounts/{accountId}?fields=tenantId", UriKind.Relative);
            // The Guid is written in its default hyphenated form, e.g.
            // accounts/3f2504e0-4f89-11d3-9a0c-0305e82c3301?fields=tenantId.
            var response = await _httpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (response == null || response.Content == null)
            {
                throw new ParameterServiceClientException($"Failed to retrive tenant id for account {accountId}: no response or no response content.", -1, null);
            }

            // Checked after the null test so the reason phrase and numeric status, e.g. Not Found
            // [404], go into the message.
            if (response.IsSuccessStatusCode == false)
            {
                throw new ParameterServiceClientException($"Failed to retrive tenant id for account {accountId}: {response.ReasonPhrase} [{(int)response.StatusCode}]", -1, null);
            }

            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (content == null)
            {
                throw new ParameterServiceClientException($"Failed to retrive everyone group for account {accountId}: empty response content.", -1, null);
            }

            // Parse throws if the body is not a JSON object, and that exception is not wrapped.
            var json = JObject.Parse(content);
            // Returns null rather than throwing when the body has no tenantId property; a
            // non-string value comes back as its JSON text.
            var tenantId = json["tenantId"]?.ToString();
            return tenantId;
        }
    }
}
