using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents a coordinate transformer.
/// </summary>
public class CTransformer : CBase
{
    /// <summary>
    /// Initializes a new instance of the CTransformer class from a native handle.
    /// </summary>
    public CTransformer(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Transforms coordinates.
    /// </summary>
    public void Transform(out double AX, out double AY, out double AZ)
    {
        // All three values are outputs written by native code; a nonzero status throws.
        CheckError(ObveLixWrapper.Transformer_Transform(Handle, out AX, out AY, out AZ));
    }
}
