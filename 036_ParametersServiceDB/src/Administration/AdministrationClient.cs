/*
 * Wraps a fluent REST client to fetch an account by id. GetAccount sends a GET to
 * accounts/{accountId} and adds the region header only when a region is given. A failed answer
 * becomes an AdministrationException. Disposing this client disposes the wrapped REST client.
 */
using Autodesk.Extensions;
using Autodesk.Http.Fluent;
using ParametersServiceDB.Administration.Entities;

namespace ParametersServiceDB.Administration
{
    /// <summary>
    /// The administration service over the fluent REST client; every request names its data-center region.
    /// </summary>
    public class AdministrationClient : IAdministrationClient
    {
        private readonly IFluentRestClient _client;

        public AdministrationClient(IFluentRestClient client)
        {
            Check.IsNotNull(client, nameof(client));
            _client = client;
        }

        public Task<JsonResponse<Account>> GetAccount(string accountId, string region)
        {
            // A null, empty or blank account id is rejected before any request is built.
            Check.IsNotNullOrWhitespace(accountId, nameof(accountId));
            return _client.BuildRequest(nameof(GetAccount)).GET
                .MaybeWithHeader(!string.IsNullOrEmpty(region), "x-ads-region", region)
                .AddPathFragment("accounts").AddPathFragment(accountId)
                .WithExceptionOnFailure(response => new AdministrationException(response))
                .GetResponseAsync<Account>();
        }

        public void Dispose() => _client.Dispose();
    }
}
