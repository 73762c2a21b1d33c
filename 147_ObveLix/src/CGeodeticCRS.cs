using System;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Represents a geodetic (geographic) coordinate reference system.
/// </summary>
public class CGeodeticCRS : CCRS
{
    /// <summary>
    /// Initializes a new instance of the CGeodeticCRS class from a native handle.
    /// </summary>
    public CGeodeticCRS(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Gets the horizontal datum associated with this CRS.
    /// </summary>
    public CHDatum GetDatum()
    {
        IntPtr newHandle;
        CheckError(ObveLixWrapper.GeodeticCRS_GetDatum(Handle, out newHandle));
        // The returned datum holds its own handle and must be disposed on its own.
        return ObveLixWrapper.PolymorphicFactory<CHDatum>(newHandle);
    }

    /// <summary>
    /// Gets the scale reduction parameter.
    /// </summary>
    public double GetScaleReduction()
    {
        double result;
        CheckError(ObveLixWrapper.GeodeticCRS_GetScaleReduction(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the X offset parameter.
    /// </summary>
    public double GetOffsetX()
    {
        double result;
        CheckError(ObveLixWrapper.GeodeticCRS_GetOffsetX(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the Y offset parameter.
    /// </summary>
    public double GetOffsetY()
    {
        double result;
        CheckError(ObveLixWrapper.GeodeticCRS_GetOffsetY(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the origin latitude parameter.
    /// </summary>
    public double GetOriginLatitude()
    {
        double result;
        CheckError(ObveLixWrapper.GeodeticCRS_GetOriginLatitude(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the origin longitude parameter.
    /// </summary>
    public double GetOriginLongitude()
    {
        double result;
        CheckError(ObveLixWrapper.GeodeticCRS_GetOriginLongitude(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the unit code of the CRS.
    /// </summary>
    public uint GetUnitCode()
    {
        uint result;
        CheckError(ObveLixWrapper.GeodeticCRS_GetUnitCode(Handle, out result));
        return result;
    }

    /// <summary>
    /// Sets the scale reduction parameter.
    /// </summary>
    public bool SetScaleReduction(double AScaleReduction)
    {
        byte result;
        // There are two failure channels: a nonzero status throws, while a zero result byte
        // returns false without an exception.
        CheckError(ObveLixWrapper.GeodeticCRS_SetScaleReduction(Handle, AScaleReduction, out result));
        return result != 0;
    }

    /// <summary>
    /// Sets the X offset parameter.
    /// </summary>
    public bool SetOffsetX(double AOffsetX)
    {
        byte result;
        // A false result comes from the native flag, not from an exception; callers must check it.
        CheckError(ObveLixWrapper.GeodeticCRS_SetOffsetX(Handle, AOffsetX, out result));
        return result != 0;
    }

    /// <summary>
    /// Sets the Y offset parameter.
    /// </summary>
    public bool SetOffsetY(double AOffsetY)
    {
        byte result;
        // A false result comes from the native flag, not from an exception; callers must check it.
        CheckError(ObveLixWrapper.GeodeticCRS_SetOffsetY(Handle, AOffsetY, out result));
        return result != 0;
    }

    /// <summary>
    /// Sets the origin latitude parameter.
    /// </summary>
    public bool SetOriginLatitude(double AOriginLatitude)
    {
        byte result;
        // The value is passed through unchecked; any range rules are applied by native code.
        CheckError(ObveLixWrapper.GeodeticCRS_SetOriginLatitude(Handle, AOriginLatitude, out result));
        return result != 0;
    }

    /// <summary>
    /// Sets the origin longitude parameter.
    /// </summary>
    public bool SetOriginLongitude(double AOriginLongitude)
    {
        byte result;
        // The value is passed through unchecked; any range rules are applied by native code.
        CheckError(ObveLixWrapper.GeodeticCRS_SetOriginLongitude(Handle, AOriginLongitude, out result));
        return result != 0;
    }

    /// <summary>
    /// Sets the unit code of the CRS.
    /// </summary>
    public bool SetUnitCode(uint AUnitCode)
    {
        byte result;
        // The code is passed through unchecked; native code decides whether it is supported.
        CheckError(ObveLixWrapper.GeodeticCRS_SetUnitCode(Handle, AUnitCode, out result));
        return result != 0;
    }
}
