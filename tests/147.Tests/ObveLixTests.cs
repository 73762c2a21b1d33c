/*
 * Checks the managed side of the native library: how error codes become exceptions and messages,
 * and that coordinate, vector and scale-option records survive conversion to their native layouts
 * and back.
 */
using System;
using System.Runtime.InteropServices;
using ObveLix;
using ObveLix.Internal;
using Xunit;

public class ObveLixTests
{
    [Fact]
    public void NativeErrorCode_BecomesAnExceptionKeepingTheCode()
    {
        // A zero error pointer with code 1003; the message should read class, name, code in
        // parentheses, description, then the error text after " - ".
        var error = Assert.Throws<EObveLixException>(() => ObveLixWrapper.ThrowError(IntPtr.Zero, 1003));

        Assert.Equal(1003, error.ErrorCode);
        // With no native text, the fallback "ObveLix Error" is used.
        Assert.Equal("ObveLix Error", error.ErrorMessage);
        Assert.Equal("EObveLixException INVALID_PARAMETER_EXTENT_RADIUS (1003): extent radius must be greater than 0 - ObveLix Error", error.Message);
    }

    /// <summary>
    /// Codes from several ranges, zero and a negative one included; each message must be assembled
    /// from the exception's own name and description.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(8)]
    [InlineData(106)]
    [InlineData(112)]
    [InlineData(1024)]
    [InlineData(2005)]
    [InlineData(102)]
    [InlineData(-5)]
    public void Message_AgreesWithTheNameAndDescriptionOfTheCode(int code)
    {
        var error = new EObveLixException(code);

        Assert.Equal($"EObveLixException {error.ErrorName} ({code}): {error.ErrorDescription}", error.Message);
    }

    [Fact]
    public void UnlistedCodes_AreUnknown()
    {
        // 1006 is not in the table, so name and description fall back to UNKNOWN and "unknown
        // error", and the given text "x" follows.
        var error = new EObveLixException(1006, "x");
        Assert.Equal("UNKNOWN", error.ErrorName);
        Assert.Equal("EObveLixException UNKNOWN (1006): unknown error - x", error.Message);
    }

    [Fact]
    public void Coordinates_CrossTheNativeBoundaryUnchanged()
    {
        var point = new sCoordinate { X = 1.5, Y = -2.25, Z = 3e6 };
        // A round trip through the native record, compared exactly, a large Z included.
        var back = ObveLixWrapper.convertInternalToStruct_Coordinate(ObveLixWrapper.convertStructToInternal_Coordinate(point));
        Assert.Equal((point.X, point.Y, point.Z), (back.X, back.Y, back.Z));

        var vector = ObveLixWrapper.convertInternalToStruct_Vector3d(ObveLixWrapper.convertStructToInternal_Vector3d(new sVector3d { X = 4, Y = 5, Z = 6 }));
        Assert.Equal((4.0, 5.0, 6.0), (vector.X, vector.Y, vector.Z));

        var geo = ObveLixWrapper.convertInternalToStruct_GeographicCoordinate(ObveLixWrapper.convertStructToInternal_GeographicCoordinate(new sGeographicCoordinate { Longitude = 13.4, Latitude = 52.5, EllipsoidHeight = 34 }));
        Assert.Equal((13.4, 52.5, 34.0), (geo.Longitude, geo.Latitude, geo.EllipsoidHeight));
    }

    [Fact]
    public void ScaleOption_IsPackedAsTheNativeRecord()
    {
        var option = new sScaleOption { ScaleFactorEstimationMethod = eScaleEstimationMethod.USER_DEFINED, CombinedScaleFactor = 0.9996, EllipsoidHeight = 120 };
        var native = ObveLixWrapper.convertStructToInternal_ScaleOption(option);

        // USER_DEFINED is stored as the integer 2 in the native record.
        Assert.Equal(2, native.ScaleFactorEstimationMethod);
        Assert.Equal(20, Marshal.SizeOf<InternalScaleOption>());
        // The factor sits at offset 4, right after the 4-byte method with no alignment gap, and
        // the whole record is 20 bytes.
        Assert.Equal(4, (int)Marshal.OffsetOf<InternalScaleOption>(nameof(InternalScaleOption.CombinedScaleFactor)));
        // 24 bytes, room for three 8-byte values.
        Assert.Equal(24, Marshal.SizeOf<InternalCoordinate>());
        Assert.Equal(eScaleEstimationMethod.USER_DEFINED, ObveLixWrapper.convertInternalToStruct_ScaleOption(native).ScaleFactorEstimationMethod);
    }
}
