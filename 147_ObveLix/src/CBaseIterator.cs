using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Base iterator class for ObveLix.
/// </summary>
public class CBaseIterator : CBase
{
    /// <summary>
    /// Initializes a new instance of the CBaseIterator class from a native handle.
    /// </summary>
    public CBaseIterator(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Moves to the next item in the iterator.
    /// </summary>
    public bool MoveNext()
    {
        // The native side reports booleans as a byte; any nonzero value counts as true.
        byte result;
        CheckError(ObveLixWrapper.BaseIterator_MoveNext(Handle, out result));
        // False signals that the iterator cannot move further.
        return result != 0;
    }

    /// <summary>
    /// Moves to the previous item in the iterator.
    /// </summary>
    public bool MovePrevious()
    {
        byte result;
        CheckError(ObveLixWrapper.BaseIterator_MovePrevious(Handle, out result));
        return result != 0;
    }

    /// <summary>
    /// Creates a copy of this iterator.
    /// </summary>
    public CBaseIterator Clone()
    {
        // The copy gets its own handle and wrapper, so it must be disposed separately from the
        // original.
        IntPtr newHandle;
        CheckError(ObveLixWrapper.BaseIterator_Clone(Handle, out newHandle));
        return ObveLixWrapper.PolymorphicFactory<CBaseIterator>(newHandle);
    }

    /// <summary>
    /// Gets the count of items in the iterator.
    /// </summary>
    public ulong Count()
    {
        ulong result;
        CheckError(ObveLixWrapper.BaseIterator_Count(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the current CRS object at the iterator position.
    /// </summary>
    public CCrsObject GetCurrentObject()
    {
        IntPtr newHandle;
        CheckError(ObveLixWrapper.BaseIterator_GetCurrentObject(Handle, out newHandle));
        // Each call wraps a fresh handle, so every returned object needs its own Dispose.
        return ObveLixWrapper.PolymorphicFactory<CCrsObject>(newHandle);
    }
}
