using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;

namespace ParametersServiceDB.Parameters
{
    /// <summary>
    /// Options of a parameters client that signs with the desktop user's token.
    /// </summary>
    public class ParametersThreeLeggedOptions
    {
        public RestClientOptions RestClientOptions { get; set; } = new RestClientOptions();

        /// <summary>Gets the signed-in user's token.</summary>
        public Func<CancellationToken, Task<string>>? DesktopTokenProvider { get; set; }

        /// <summary>Invalidates the token, so the next one is fresh.</summary>
        public Action? DesktopTokenInvalidate { get; set; }

        public int Retries { get; set; } = 3;

        public CircuitBreakerConfig? CircuitBreaker { get; set; }

        public bool RetryAfter { get; set; } = true;
    }
}
