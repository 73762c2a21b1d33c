using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents a geographic extent (bounding box).
/// </summary>
public class CGeoExtent : CBase
{
    /// <summary>
    /// Initializes a new instance of the CGeoExtent class from a native handle.
    /// </summary>
    public CGeoExtent(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Gets the minimum longitude of the extent.
    /// </summary>
    public double GetLonMin()
    {
        double result;
        // Each getter is one native call; a nonzero status is thrown as an exception instead of
        // returning a value.
        CheckError(ObveLixWrapper.GeoExtent_GetLonMin(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the maximum longitude of the extent.
    /// </summary>
    public double GetLonMax()
    {
        double result;
        // The value comes straight from native code with no range check on this side.
        CheckError(ObveLixWrapper.GeoExtent_GetLonMax(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the minimum latitude of the extent.
    /// </summary>
    public double GetLatMin()
    {
        double result;
        // The value comes straight from native code with no range check on this side.
        CheckError(ObveLixWrapper.GeoExtent_GetLatMin(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the maximum latitude of the extent.
    /// </summary>
    public double GetLatMax()
    {
        double result;
        // The value comes straight from native code with no range check on this side.
        CheckError(ObveLixWrapper.GeoExtent_GetLatMax(Handle, out result));
        return result;
    }
}
