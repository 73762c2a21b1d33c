// Stand-in for the vendor HTTP framework: CircuitResetSnapshotEventArgs, a circuit that closed again.
using System;

namespace Autodesk.Http.CircuitBreaker
{
    public class CircuitResetSnapshotEventArgs : EventArgs
    {
        public string CircuitName { get; set; }

        public bool AllCircuitsClosed { get; set; }
    }
}
