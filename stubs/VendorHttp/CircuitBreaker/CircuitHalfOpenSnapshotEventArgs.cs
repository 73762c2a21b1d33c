// Stand-in for the vendor HTTP framework: CircuitHalfOpenSnapshotEventArgs, a circuit that lets a trial call through.
using System;

namespace Autodesk.Http.CircuitBreaker
{
    public class CircuitHalfOpenSnapshotEventArgs : EventArgs
    {
        public string CircuitName { get; set; }

        public bool AllCircuitsAllowingTraffic { get; set; }
    }
}
