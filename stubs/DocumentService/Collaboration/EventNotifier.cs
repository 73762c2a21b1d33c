// Stand-in for the CAD platform's cloud-collaboration layer: the events it raises to plug-ins.
using System;

namespace CollaborationInterop
{
    public class EventNotifier
    {
        public static EventNotifier Instance { get; } = new EventNotifier();

        public event Action<DesktopConnectorErrorArgs> DesktopConnectorError;
        public event Action<FileLockStateEventArgs> FileLockStateChanged;
        public event EventHandler<CloudFileEventArgs> CloudFileOpen;
    }
}
