// Stand-in for the vendor HTTP framework: ClientDefaultsPipeline, the default pipeline of a client (retry, circuit breaker, modifiers).
using System;
using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Retry;

namespace Autodesk.Http.DevPortal
{
    public static class ClientDefaultsPipeline
    {
        /// <summary>Stages outermost first: retry, circuit breaker, then the options' modifiers (OAuth2 options' first when oauth2).</summary>
        public static IRestClientPipelineBuilder CreateBuilder(ClientDefaultsOptions defaults, IServiceProvider serviceProvider, bool oauth2)
        {
            if (defaults == null)
                throw new ArgumentNullException(nameof(defaults));
            if (defaults.RestClientOptions == null)
                throw new ArgumentException("The client defaults have no RestClientOptions.", nameof(defaults));
            var builder = new RestClientPipelineBuilder();
            if (defaults.Retry != null)
                builder.AddHandlerLast(new RetryHandler(defaults.Retry));
            if (defaults.CircuitBreaker != null)
                builder.AddHandlerLast(new CircuitBreakerHandler(defaults.CircuitBreaker));
            if (oauth2)
                defaults.OAuth2Options?.ApplyTo(builder, serviceProvider);
            defaults.RestClientOptions.ApplyTo(builder, serviceProvider);
            return builder;
        }
    }
}
