using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents a projected coordinate reference system.
/// </summary>
public class CProjectedCRS : CGeodeticCRS
{
    /// <summary>
    /// Initializes a new instance of the CProjectedCRS class from a native handle.
    /// </summary>
    public CProjectedCRS(IntPtr NewHandle) : base(NewHandle)
    {
    }
}
