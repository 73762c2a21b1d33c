using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents a vertical datum.
/// </summary>
public class CVDatum : CDatum
{
    /// <summary>
    /// Initializes a new instance of the CVDatum class from a native handle.
    /// </summary>
    public CVDatum(IntPtr NewHandle) : base(NewHandle)
    {
    }
}
