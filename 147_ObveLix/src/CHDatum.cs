using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents a horizontal datum.
/// </summary>
public class CHDatum : CDatum
{
    /// <summary>
    /// Initializes a new instance of the CHDatum class from a native handle.
    /// </summary>
    public CHDatum(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Gets the ellipsoid associated with this horizontal datum.
    /// </summary>
    public CEllipsoid GetEllipsoid()
    {
        IntPtr newHandle;
        CheckError(ObveLixWrapper.HDatum_GetEllipsoid(Handle, out newHandle));
        // The returned ellipsoid holds its own handle and must be disposed on its own.
        return ObveLixWrapper.PolymorphicFactory<CEllipsoid>(newHandle);
    }
}
