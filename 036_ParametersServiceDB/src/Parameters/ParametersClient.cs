/*
 * Wraps a fluent REST client for three GET calls: a parameter schema, one page of a group's
 * parameters, and a unit's symbols. Each call first checks its ids and then starts from the shared
 * Request helper. That helper names the request, adds the region header only when a region is
 * given, and maps failed answers through ParametersException.FromResponse. Each call then appends
 * its own path fragments. Disposing this client disposes the wrapped REST client.
 */
using Autodesk.Extensions;
using Autodesk.Http.Fluent;
using Newtonsoft.Json.Linq;
using ParametersServiceDB.Parameters.Entities;

namespace ParametersServiceDB.Parameters
{
    /// <summary>
    /// The parameters service over the fluent REST client; every request names its data-center region.
    /// </summary>
    public class ParametersClient : IParametersClient
    {
        internal const string RegionHeader = "x-ads-region";
        private readonly IFluentRestClient _client;

        public ParametersClient(IFluentRestClient client)
        {
            Check.IsNotNull(client, nameof(client));
            _client = client;
        }

        public Task<JsonResponse<JObject>> GetSchema(string typeId, string region)
        {
            Check.IsNotNullOrWhitespace(typeId, nameof(typeId));
            return Request(nameof(GetSchema), region).AddPathFragment("schemas").AddPathFragment(typeId).GetResponseAsync<JObject>();
        }

        public Task<JsonResponse<ParametersPage>> ListParameters(string accountId, string groupId, string region, int? offset, int? limit, List<string>? ids)
        {
            // Both ids are checked before anything is built, so a blank id fails without a network
            // call.
            Check.IsNotNullOrWhitespace(accountId, nameof(accountId));
            Check.IsNotNullOrWhitespace(groupId, nameof(groupId));
            var request = Request(nameof(ListParameters), region)
                .AddPathFragment("accounts").AddPathFragment(accountId)
                .AddPathFragment("groups").AddPathFragment(groupId)
                .AddPathFragment("parameters");
            // Each paging value is added only when it has a value; for example, offset 20 and
            // limit 10 give the query items offset=20 and limit=10.
            if (offset.HasValue)
                request = request.QueryItem("offset", offset.Value.ToString());
            if (limit.HasValue)
                request = request.QueryItem("limit", limit.Value.ToString());
            // The ids are sent as one comma-joined item, so a and b give ids=a,b. A null or empty
            // list adds no ids item.
            if (ids != null && ids.Count > 0)
                request = request.QueryItem("ids", string.Join(",", ids));
            return request.GetResponseAsync<ParametersPage>();
        }

        public Task<JsonResponse<SymbolIdsPage>> GetSymbolIds(string typeId, string region)
        {
            Check.IsNotNullOrWhitespace(typeId, nameof(typeId));
            return Request(nameof(GetSymbolIds), region).AddPathFragment("units").AddPathFragment(typeId).AddPathFragment("symbols").GetResponseAsync<SymbolIdsPage>();
        }

        private FluentRequest Request(string name, string region) =>
            _client.BuildRequest(name).GET
                .MaybeWithHeader(!string.IsNullOrEmpty(region), RegionHeader, region)
                .WithExceptionOnFailure(ParametersException.FromResponse);

        public void Dispose() => _client.Dispose();
    }
}
