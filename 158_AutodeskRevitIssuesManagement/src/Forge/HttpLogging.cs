/*
 * Turns retry and circuit-breaker events from the HTTP pipeline into warning log entries, each
 * under its own LogId and with call-site information. Every handler checks its event args for null
 * and then writes one warning. The handlers have the (sender, args) shape of event handlers, but
 * none of them reads the sender. The injected logger is the only state, and all four handlers
 * share it.
 */
using System.Collections.Generic;
using Autodesk.Extensions;
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.Retry;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// This class logs the events of the http retries and circuit breakers
    /// </summary>
    public class HttpLogging : IHttpLogging
    {
        private readonly ILogger<HttpLogging> _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpLogging" /> class.
        /// </summary>
        /// <param name="logger">The loggger.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public HttpLogging(ILogger<HttpLogging> logger)
        {
            // Rejects a null logger when the object is built, so the handlers never check the
            // logger again.
            Check.IsNotNull(logger, nameof(logger));

            _logger = logger;
        }

        /// <inheritdoc />
        public void LogRetry(object sender, HttpRetryEventArgs args)
        {
            Check.IsNotNull(args, nameof(args));

            // The scope adds the handler name to the entry written below. The using declaration
            // closes the scope when the method returns.
            using var scopes = _logger.BeginScope(new Dictionary<string, object>
            {
                { "HttpHandlerName", args.Name }
            });

            // LastException is nullable. When it holds an exception, that exception goes to the
            // logger so its details are recorded. Otherwise the same message is written without
            // one.
            if (args.LastException.HasValue)
            {
                _logger.WithCallSite().LogWarning(LogId.HttpRetry, args.LastException.Value,
                    "Retrying HTTP call, count {HttpRetryCount}",
                    args.RetryCount);
            }
            else
            {
                _logger.WithCallSite().LogWarning(LogId.HttpRetry, "Retrying HTTP call, count {HttpRetryCount}",
                    args.RetryCount);
            }
        }

        /// <inheritdoc />
        public void LogCircuitBreakerOpened(object sender, CircuitBreakSnapshotEventArgs e)
        {
            Check.IsNotNull(e, nameof(e));

            // The open duration and open count are attached as scope properties only for this
            // entry. The result exception is logged alongside the circuit name.
            _logger.WithCallSite().WithScope(new Dictionary<string, object>
                {
                    { "HttpOpenDuration", e.BreakDuration },
                    { "HttpOpenCount", e.ObserverSnapshot.OpenCount }
                })
                .LogWarning(LogId.HttpCircuitBreakerOpened, e.ResultException,
                    "Circuit {HttpCircuit} opened", e.CircuitName);
        }

        /// <inheritdoc />
        public void LogCircuitBreakerOpenedHalfway(object sender, CircuitHalfOpenSnapshotEventArgs e)
        {
            Check.IsNotNull(e, nameof(e));

            // The flag only changes the message text. The log id and warning level stay the same
            // either way.
            _logger.WithCallSite().LogWarning(LogId.HttpCircuitBreakerTrialing,
                e.AllCircuitsAllowingTraffic
                    ? "Circuit {HttpCircuit} trialing - all circuits allowing traffic"
                    : "Circuit {HttpCircuit} trialing - all circuits not allowing traffic", e.CircuitName);
        }

        /// <inheritdoc />
        public void LogCircuitBreakerReset(object sender, CircuitResetSnapshotEventArgs e)
        {
            Check.IsNotNull(e, nameof(e));

            // A reset is also logged at warning level. AllCircuitsClosed chooses which text is
            // written.
            _logger.WithCallSite().LogWarning(LogId.HttpCircuitBreakerReset,
                e.AllCircuitsClosed
                    ? "Circuit {HttpCircuit} closed - all circuits allowing traffic"
                    : "Circuit {HttpCircuit} closed - all circuits not allowing traffic", e.CircuitName);
        }
    }
}
