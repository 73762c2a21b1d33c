using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents a projection.
/// </summary>
public class CProjection : CBase
{
    /// <summary>
    /// Initializes a new instance of the CProjection class from a native handle.
    /// </summary>
    public CProjection(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Projects coordinates.
    /// </summary>
    public void Project(out double ALon, out double ALat, out double AHeight)
    {
        // All three values are outputs filled by native code; no input coordinates are passed from
        // here.
        CheckError(ObveLixWrapper.Projection_Project(Handle, out ALon, out ALat, out AHeight));
    }

    /// <summary>
    /// Unprojects coordinates.
    /// </summary>
    public void Unproject(out double AEasting, out double ANorthing, out double AHeight)
    {
        // All three values are outputs filled by native code; on failure an exception is thrown
        // instead.
        CheckError(ObveLixWrapper.Projection_Unproject(Handle, out AEasting, out ANorthing, out AHeight));
    }
}
