/*
 * Flags enum with implicit values 0, 1 and 2, plus an explicit 0x80 bit.
 */
using System;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Locks {
    [Flags]
    public enum ModelLockOption {
        LockNone,
        LockRead,
        LockWrite,
        LockNonExclusiveReadOrWrite  = 0x80
    }
}
