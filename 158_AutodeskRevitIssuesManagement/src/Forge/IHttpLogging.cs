/*
 * Event handlers that log HTTP retries and circuit-breaker transitions: opened, half-open and
 * reset. Their sender-and-args signatures let them be attached directly to the retry and breaker
 * events.
 */
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.Retry;

namespace Autodesk.Revit.Issues.Management.Forge
{
    public interface IHttpLogging
    {
        void LogRetry(object sender, HttpRetryEventArgs args);

        void LogCircuitBreakerOpened(object sender, CircuitBreakSnapshotEventArgs e);

        void LogCircuitBreakerOpenedHalfway(object sender, CircuitHalfOpenSnapshotEventArgs e);

        void LogCircuitBreakerReset(object sender, CircuitResetSnapshotEventArgs e);
    }
}
