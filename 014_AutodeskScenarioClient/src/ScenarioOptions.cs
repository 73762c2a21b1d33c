using System;
using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;

namespace Autodesk.ScenarioClient
{
    public abstract class ScenarioOptions
    {
        /// <summary>
        /// Circuit breaker name used by the defaults set in the constructor.
        /// </summary>
        public static readonly string ScenarioCircuitBreakerName = "DefaultScenarioCircuitBreaker";

        /// <summary>
        /// Default restClient options.
        /// </summary>
        public RestClientOptions RestClientOptions { get; set; } = new RestClientOptions();
        
        /// <summary>
        /// The number of retries to attempt on failed requests. Defaults to 3.
        /// </summary>
        public int Retries { get; set; } = 3;

        /// <summary>
        /// Circuit breaker options
        /// </summary>
        public CircuitBreakerConfig CircuitBreaker { get; set; }

        /// <summary>
        /// Enable special handling for 429 response codes indicating rate limiting
        /// </summary>
        public bool RetryAfter { get; set; } = true;
        
        /// <summary>
        /// Defaults open the breaker for 15 seconds once at least 16 calls in a 13 second window
        /// show 60% or more failures.
        /// </summary>
        protected ScenarioOptions()
        {
            CircuitBreaker = new CircuitBreakerConfig()
            {
                //defaults for now
                DurationOfBreak = TimeSpan.FromSeconds(15),
                FailureThreshold = .6, //60%
                MinimumThroughput = 16,
                Name = ScenarioCircuitBreakerName,
                SamplingWindow = TimeSpan.FromSeconds(13),
            };
        }
    }
}
