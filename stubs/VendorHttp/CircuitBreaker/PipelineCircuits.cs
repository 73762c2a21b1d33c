// Stand-in for the vendor HTTP framework: PipelineCircuits, the circuit-breaker events of a built pipeline.
using System;

namespace Autodesk.Http.CircuitBreaker
{
    public class PipelineCircuits
    {
        public event EventHandler<CircuitBreakSnapshotEventArgs> BreakerOpened;

        public event EventHandler<CircuitHalfOpenSnapshotEventArgs> BreakerOpenedHalfway;

        public event EventHandler<CircuitResetSnapshotEventArgs> BreakerReset;

        public void RaiseOpened(object sender, CircuitBreakSnapshotEventArgs args) => BreakerOpened?.Invoke(sender, args);

        public void RaiseHalfOpen(object sender, CircuitHalfOpenSnapshotEventArgs args) => BreakerOpenedHalfway?.Invoke(sender, args);

        public void RaiseReset(object sender, CircuitResetSnapshotEventArgs args) => BreakerReset?.Invoke(sender, args);
    }
}
