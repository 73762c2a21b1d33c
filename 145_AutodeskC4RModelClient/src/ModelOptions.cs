/*
 * Settings for a model client: REST options, retries (default 3), a RetryAfter flag (default
 * true), circuit breaker and OAuth2 pipeline options.
 */
using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;

namespace Autodesk.C4R.Model.Client
{
   public class ModelOptions
   {
      public RestClientOptions RestClientOptions { get; set; }
      #region Resilient Strategy

      public int Retries { get; set; } = 3;
      public bool RetryAfter { get; set; } = true;
      public CircuitBreakerConfig CircuitBreaker { get; set; }
      #endregion
      public PipelineOptions OAuth2Options { get; set; }
   }
}
