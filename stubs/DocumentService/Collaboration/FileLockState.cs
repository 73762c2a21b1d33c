// Stand-in for the CAD platform's cloud-collaboration layer: lock state of a cloud file.
namespace CollaborationInterop
{
    public enum FileLockState
    {
        kNotLocked,
        kLockByThis,
        kLockByOther,
        kLockCheckFailed
    }
}
