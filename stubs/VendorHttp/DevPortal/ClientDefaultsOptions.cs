// Stand-in for the vendor HTTP framework: ClientDefaultsOptions, a client's options with its default retry and circuit breaker.
using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.Retry;

namespace Autodesk.Http.DevPortal
{
    public class ClientDefaultsOptions
    {
        public string Name { get; set; }

        public RestClientOptions RestClientOptions { get; set; }

        /// <summary>Null: no retries.</summary>
        public RetryOptions Retry { get; set; }

        /// <summary>Null: no circuit breaker.</summary>
        public CircuitBreakerConfig CircuitBreaker { get; set; }

        /// <summary>Pipeline changes for OAuth2 clients (applied by AddOAuth2ClientWithDefaults only).</summary>
        public PipelineOptions OAuth2Options { get; set; }

        public static ClientDefaultsOptions GetDefaultOptions(string name, CircuitBreakerConfig circuitBreaker, bool retry, bool retryAfter)
        {
            return new ClientDefaultsOptions
            {
                Name = name,
                CircuitBreaker = circuitBreaker,
                Retry = retry ? new RetryOptions { RetryAfter = retryAfter } : null,
            };
        }
    }
}
