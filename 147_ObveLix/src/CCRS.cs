using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Base class for Coordinate Reference System types.
/// </summary>
public class CCRS : CCrsObject
{
    /// <summary>
    /// Initializes a new instance of the CCRS class from a native handle.
    /// </summary>
    public CCRS(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Gets the spatial extent of this CRS.
    /// </summary>
    public CExtent GetExtent()
    {
        IntPtr newHandle;
        CheckError(ObveLixWrapper.CRS_GetExtent(Handle, out newHandle));
        // The returned extent holds its own handle and must be disposed on its own.
        return ObveLixWrapper.PolymorphicFactory<CExtent>(newHandle);
    }
}
