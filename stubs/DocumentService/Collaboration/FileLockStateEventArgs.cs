// Stand-in for the CAD platform's cloud-collaboration layer: arguments of the lock-state event.
using System;

namespace CollaborationInterop
{
    public class FileLockStateEventArgs
    {
        public FileLockState State { get; set; }
        public string FilePath { get; set; }
        public string LockOwner { get; set; }
        public DateTime LockTime { get; set; }
    }
}
