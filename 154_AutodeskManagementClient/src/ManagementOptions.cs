/*
 * Settings read by ConfigureOAuth2ThreeLeggedClient; Retries defaults to 3 and RetryAfter to true,
 * and only a positive Retries overrides the default retry count.
 */
using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;

namespace Autodesk.Management.Client
{
    public class ManagementOptions
    {
        public RestClientOptions RestClientOptions { get; set; }
        public int Retries { get; set; } = 3;
        public bool RetryAfter { get; set; } = true;
        public CircuitBreakerConfig CircuitBreaker { get; set; }
        public PipelineOptions OAuth2Options { get; set; }
    }
}
