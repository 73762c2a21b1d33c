using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Base class for datum objects.
/// </summary>
public class CDatum : CCrsObject
{
    /// <summary>
    /// Initializes a new instance of the CDatum class from a native handle.
    /// </summary>
    public CDatum(IntPtr NewHandle) : base(NewHandle)
    {
    }
}
