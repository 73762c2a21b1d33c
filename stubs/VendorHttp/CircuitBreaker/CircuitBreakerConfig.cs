// Stand-in for the vendor HTTP framework: CircuitBreakerConfig, when a client stops calling a failing service.
using System;

namespace Autodesk.Http.CircuitBreaker
{
    public class CircuitBreakerConfig
    {
        /// <summary>Clients whose breakers share a name share one circuit.</summary>
        public string Name { get; set; }

        /// <summary>Share of failed calls (0..1) in the sampling window that opens the circuit.</summary>
        public double FailureThreshold { get; set; } = 0.5;

        public TimeSpan SamplingWindow { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>Calls in the window before the share counts.</summary>
        public int MinimumThroughput { get; set; } = 10;

        public TimeSpan DurationOfBreak { get; set; } = TimeSpan.FromSeconds(30);
    }
}
