using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents an ellipsoid.
/// </summary>
public class CEllipsoid : CCrsObject
{
    /// <summary>
    /// Initializes a new instance of the CEllipsoid class from a native handle.
    /// </summary>
    public CEllipsoid(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Gets the semi-major axis (equatorial radius) in meters.
    /// </summary>
    public double GetSemiMajorAxis()
    {
        double result;
        // A native failure becomes an exception rather than a sentinel value.
        CheckError(ObveLixWrapper.Ellipsoid_GetSemiMajorAxis(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the semi-minor axis (polar radius) in meters.
    /// </summary>
    public double GetSemiMinorAxis()
    {
        double result;
        // A native failure becomes an exception rather than a sentinel value.
        CheckError(ObveLixWrapper.Ellipsoid_GetSemiMinorAxis(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the flattening of the ellipsoid.
    /// </summary>
    public double GetFlattening()
    {
        double result;
        // A native failure becomes an exception rather than a sentinel value.
        CheckError(ObveLixWrapper.Ellipsoid_GetFlattening(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the eccentricity of the ellipsoid.
    /// </summary>
    public double GetEccentricity()
    {
        double result;
        // A native failure becomes an exception rather than a sentinel value.
        CheckError(ObveLixWrapper.Ellipsoid_GetEccentricity(Handle, out result));
        return result;
    }
}
