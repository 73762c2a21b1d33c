/*
 * Turns an HTTP method, path and body into a call on the player API. The route is matched on the
 * method plus the path with trailing slashes removed, and a run request's JSON body becomes a
 * RunGraph before the implementation sees it. An unknown route raises DynamoApiException with 404,
 * and a body that yields no RunGraph raises it with 400.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DynamoPlayer
{
    /// <summary>The player API: what the controller's routes call.</summary>
    public interface IDynamoController
    {
        Task<PlayerStatus> GetHealthAsync();

        Task<GraphResult> PostGraphRunAsync(RunGraph body);
    }

    public class PlayerStatus
    {
        [JsonProperty("state")]
        public string State { get; set; }
    }

    /// <summary>Routes GET v1/health and POST v1/graph/run to the implementation.</summary>
    public class DynamoController
    {
        private readonly IDynamoController _implementation;

        public DynamoController(IDynamoController implementation)
        {
            _implementation = implementation;
        }

        public async Task<object> HandleAsync(string method, string path, string body)
        {
            // Trimming lets "/v1/health/" match too, but the match is case-sensitive, so "get" or
            // "/V1/health" falls through to the 404 default.
            switch (method, path.TrimEnd('/'))
            {
                case ("GET", "/v1/health"):
                    return await _implementation.GetHealthAsync();
                case ("POST", "/v1/graph/run"):
                    // A body that deserializes to null, such as the literal null, ends with 400.
                    var runGraph = JsonConvert.DeserializeObject<RunGraph>(body) ?? throw new DynamoApiException("The request has no body.", ErrorCode.BadRequest);
                    return await _implementation.PostGraphRunAsync(runGraph);
                default:
                    throw new DynamoApiException($"No route for {method} {path}.", ErrorCode.NotFound);
            }
        }
    }
}
