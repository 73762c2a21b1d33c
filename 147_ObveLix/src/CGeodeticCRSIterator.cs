using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Iterator for geodetic CRS objects.
/// </summary>
public class CGeodeticCRSIterator : CBaseIterator
{
    /// <summary>
    /// Initializes a new instance of the CGeodeticCRSIterator class from a native handle.
    /// </summary>
    public CGeodeticCRSIterator(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Gets the current CRS at the iterator position.
    /// </summary>
    public CGeodeticCRS GetCurrent()
    {
        IntPtr newHandle;
        CheckError(ObveLixWrapper.GeodeticCRSIterator_GetCurrent(Handle, out newHandle));
        // Each call wraps a new handle, so every CRS returned needs its own Dispose.
        return ObveLixWrapper.PolymorphicFactory<CGeodeticCRS>(newHandle);
    }
}
