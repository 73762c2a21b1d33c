/*
 * Settings for the client: REST options, circuit breaker, OAuth2 pipeline options, and retries
 * that default to three with RetryAfter on.
 */
namespace Autodesk.C4R.Versioning.Client
{
    using Autodesk.Http;
    using Autodesk.Http.CircuitBreaker;

    public class VersioningOptions
    {
        public RestClientOptions RestClientOptions { get; set; }
        public CircuitBreakerConfig CircuitBreaker { get; set; }
        public int Retries { get; set; } = 3;
        public bool RetryAfter { get; set; } = true;
        public PipelineOptions OAuth2Options { get; set; }
    }
}
