using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Base class for all ObveLix objects.
/// </summary>
public class CBase : IDisposable
{
    /// <summary>
    /// A value of IntPtr.Zero means no native instance is held; Dispose sets it so that release
    /// happens at most once.
    /// </summary>
    protected IntPtr Handle;

    /// <summary>
    /// Initializes a new instance of the CBase class from a native handle.
    /// </summary>
    public CBase(IntPtr NewHandle)
    {
        Handle = NewHandle;
    }

    /// <summary>
    /// Native release happens whether or not disposing is set, because the handle is unmanaged and
    /// must also be freed from the finalizer.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
        }

        // This guard makes repeated Dispose calls, and a finalizer run after Dispose, do nothing.
        if (Handle != IntPtr.Zero)
        {
            ObveLixWrapper.ReleaseInstance(Handle);
            // Cleared after release so that later calls do not pass a freed handle to native code.
            Handle = IntPtr.Zero;
        }
    }

    /// <summary>
    /// Releases the resources used by this object.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        // The handle is already released, so the finalizer would have nothing left to do.
        GC.SuppressFinalize(this);
    }

    ~CBase()
    {
        Dispose(disposing: false);
    }

    /// <summary>
    /// Zero is the success code; any other value is handed to the wrapper together with this
    /// object's handle to raise the error.
    /// </summary>
    protected void CheckError(int errorCode)
    {
        if (errorCode != 0)
        {
            ObveLixWrapper.ThrowError(Handle, errorCode);
        }
    }

    /// <summary>
    /// Gets the native handle of this object.
    /// </summary>
    public IntPtr GetHandle() => Handle;

    /// <summary>
    /// Gets the class type identifier.
    /// </summary>
    public ulong ClassTypeId()
    {
        ulong result;
        CheckError(ObveLixWrapper.Base_ClassTypeId(Handle, out result));
        return result;
    }
}
