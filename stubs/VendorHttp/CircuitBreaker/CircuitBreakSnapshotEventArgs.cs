// Stand-in for the vendor HTTP framework: CircuitBreakSnapshotEventArgs, a circuit that opened.
using System;

namespace Autodesk.Http.CircuitBreaker
{
    public class CircuitBreakSnapshotEventArgs : EventArgs
    {
        public string CircuitName { get; set; }

        public TimeSpan BreakDuration { get; set; }

        public Exception ResultException { get; set; }

        public CircuitObserverSnapshot ObserverSnapshot { get; set; } = new CircuitObserverSnapshot();
    }
}
