using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents a spatial extent.
/// </summary>
public class CExtent : CBase
{
    /// <summary>
    /// Initializes a new instance of the CExtent class from a native handle.
    /// </summary>
    public CExtent(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Gets the geographic extent of this extent.
    /// </summary>
    public CGeoExtent GetGeoExtent()
    {
        IntPtr newHandle;
        CheckError(ObveLixWrapper.Extent_GetGeoExtent(Handle, out newHandle));
        // Returns a new wrapper that owns its own handle; dispose it separately from this extent.
        return ObveLixWrapper.PolymorphicFactory<CGeoExtent>(newHandle);
    }
}
