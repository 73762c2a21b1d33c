// Stand-in for the CAD platform's cloud-collaboration layer: arguments of the cloud-file-open event.
using System;

namespace CollaborationInterop
{
    public class CloudFileEventArgs : EventArgs
    {
        public CloudFileEventArgs(string filePath) { FilePath = filePath; }
        public string FilePath { get; }
    }
}
