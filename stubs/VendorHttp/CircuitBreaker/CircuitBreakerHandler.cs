// Stand-in for the vendor HTTP framework: CircuitBreakerHandler, a Polly advanced circuit breaker per breaker name.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Polly;
using Polly.CircuitBreaker;

namespace Autodesk.Http.CircuitBreaker
{
    public class CircuitBreakerHandler : RestClientPipelineDelegatingHandler
    {
        private static readonly ConcurrentDictionary<string, AsyncCircuitBreakerPolicy<HttpResponseMessage>> Circuits = new ConcurrentDictionary<string, AsyncCircuitBreakerPolicy<HttpResponseMessage>>();

        private readonly AsyncCircuitBreakerPolicy<HttpResponseMessage> _policy;

        public CircuitBreakerHandler(CircuitBreakerConfig config)
        {
            _policy = config.Name == null ? Create(config) : Circuits.GetOrAdd(config.Name, _ => Create(config));
        }

        public CircuitState State => _policy.CircuitState;

        /// <summary>Failures: failures to send and 5xx answers. An open circuit throws BrokenCircuitException without sending.</summary>
        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            await _policy.ExecuteAsync(async ct =>
            {
                await base.InvokeAsync(context, ct).ConfigureAwait(false);
                return context.ResponseContext.HttpResponse;
            }, cancellationToken).ConfigureAwait(false);
        }

        private static AsyncCircuitBreakerPolicy<HttpResponseMessage> Create(CircuitBreakerConfig config) =>
            Policy<HttpResponseMessage>
                .Handle<HttpRequestException>()
                .OrResult(r => r != null && (int)r.StatusCode >= 500)
                .AdvancedCircuitBreakerAsync(config.FailureThreshold, config.SamplingWindow, config.MinimumThroughput, config.DurationOfBreak);
    }
}
