/*
 * Maps between ObveLix SDK types and Revit API types. Unit codes, unit strings, scale estimation
 * methods and CRS encodings go through private lookup dictionaries, while transforms, bounding
 * boxes, coordinates and SDK exceptions are mapped field by field. Forward lookups index a
 * dictionary, reverse lookups scan it for a matching value, and a value with no entry ends in a
 * GeolocationException with the matching error code. Some conversions apply UnitUtils to lengths
 * and angles while others copy raw numbers, so callers must know which unit each side uses.
 */
using ObveLix;

namespace Autodesk.Revit.DB.Geolocation.Utils;

public static class TypeConversions
{
    #region Public Internal Members


    /// <summary>
    /// Maps <see cref="ObveLix.eUnitCodes"/> to the matching ForgeTypeId
    /// </summary>
    internal static ForgeTypeId AsForgeTypeId(this eUnitCodes unitCode)
    {
        // A reverse lookup by linear scan; for example, INTERNATIONALFEET returns UnitTypeId.Feet.
        foreach((var key, eUnitCodes value) in UnitTypeIdToUnitCodesMap)
        {
            if (value == unitCode)
            {
                return key;
            }
        }

        throw new Services.Exceptions.GeolocationException(GeolocationError.UnknownUnitCode, $"unsupported unit code: {unitCode}");
    }

    internal static eUnitCodes AsUnitCodes(this ForgeTypeId forgeTypeId)
    {
        // An unmapped ForgeTypeId, such as millimeters, raises KeyNotFoundException, which is
        // rethrown as a GeolocationException with UnknownUnitCode.
        try
        {
            return UnitTypeIdToUnitCodesMap[forgeTypeId];
        }
        catch (KeyNotFoundException )
        {
            throw new Services.Exceptions.GeolocationException(GeolocationError.UnknownUnitCode, $"unsupported unit code: {forgeTypeId}");
        }
    }

    public static ForgeTypeId GetForgeTypeId(string unitString)
    {
        // A null or empty string defaults to meters; any other string must match a key exactly and
        // case-sensitively, so "Meters" throws.
        if (string.IsNullOrEmpty(unitString))
            return UnitTypeId.Meters;

        if(UnitStringsMap.TryGetValue(unitString, out ForgeTypeId forgeTypeId))
            return forgeTypeId;

        throw new Services.Exceptions.GeolocationException(GeolocationError.UnknownUnitCode, "unsupported unit string: " + unitString);
    }

    /// <summary>
    /// Returns the unit string whose ForgeTypeId equals the document's length display unit; when
    /// nothing matches, it falls back on the document's display unit system.
    /// </summary>
    public static string GetDefaultUnitString(Document document)
    {
        ForgeTypeId documentUnits = document?.GetUnits()?.GetFormatOptions(SpecTypeId.Length)?.GetUnitTypeId();

        foreach((var unitString, var forgeTypeId) in UnitStringsMap)
        {
            if(forgeTypeId == documentUnits)
                return unitString;
        }

        // A null document fails the METRIC test, so the result is international_feet.
        return document?.DisplayUnitSystem == DisplayUnit.METRIC ? "meters" : "international_feet";
    }

    /// <summary>
    /// A reverse scan over the scale method map; an unmapped SDK method throws UnknownScaleMethod.
    /// </summary>
    internal static ScaleFactorEstimationMethod AsScaleFactorEstimationMethod(this eScaleEstimationMethod method)
    {
        foreach ((var key, eScaleEstimationMethod value) in ScaleEstimationMethodsMap)
        {
            if (value == method)
            {
                return key;
            }
        }

        throw new Services.Exceptions.GeolocationException(GeolocationError.UnknownScaleMethod, $"unsupported scale estimation method: {method}");
    }

    internal static eScaleEstimationMethod AsScaleEstimationMethod(this ScaleFactorEstimationMethod method)
    {
        try
        {
            return ScaleEstimationMethodsMap[method];
        }
        catch (KeyNotFoundException )
        {
            throw new Services.Exceptions.GeolocationException(GeolocationError.UnknownScaleMethod, $"unsupported scale estimation method: {method}");
        }
    }

    /// <summary>
    /// Treats the SDK matrix as 16 doubles in row-major order and writes the Revit basis vectors as
    /// the first three columns; for example, BasisX (0, 1, 0) sets entries 0, 4 and 8 to 0, 1 and
    /// 0.
    /// </summary>
    internal static CMatrix44d AsMatrix44d(this Transform trf)
    {
        // The rotation argument is left at its default because the rotation part is overwritten
        // below. Entries 3, 7 and 11, which AsTransform reads as the translation, are not written
        // afterward and keep what this call produced from the origin.
        var matrix = Wrapper.GetPsHelper().CreateTransformMatrix(trf.Origin.AsVector3d(), default, trf.Scale);
        matrix.GetDoubleArray(out ulong buffSize, out double[]? matrixData);
        matrixData[0] = trf.BasisX.X;
        matrixData[4] = trf.BasisX.Y;
        matrixData[8] = trf.BasisX.Z;
        matrixData[1] = trf.BasisY.X;
        matrixData[5] = trf.BasisY.Y;
        matrixData[9] = trf.BasisY.Z;
        matrixData[2] = trf.BasisZ.X;
        matrixData[6] = trf.BasisZ.Y;
        matrixData[10] = trf.BasisZ.Z;
        // The bottom row is forced to 0, 0, 0, 1.
        matrixData[12] = matrixData[13] = matrixData[14] = 0;
        matrixData[15] = 1;
        matrix.SetDoubleArray(buffSize, matrixData);

        return matrix;
    }

    /// <summary>
    /// Reverses AsMatrix44d's layout: entries 3, 7 and 11 become the origin and columns 0 to 2 the
    /// basis vectors. The bottom row is ignored, and no unit conversion is applied.
    /// </summary>
    internal static Transform AsTransform(this CMatrix44d cMatrix44D)
    {
        cMatrix44D.GetDoubleArray(out ulong buffSize, out double[]? matrixData);
        var transform = Transform.CreateTranslation(new XYZ(matrixData[3], matrixData[7], matrixData[11]));
        transform.BasisX = new XYZ(matrixData[0], matrixData[4], matrixData[8]);
        transform.BasisY = new XYZ(matrixData[1], matrixData[5], matrixData[9]);
        transform.BasisZ = new XYZ(matrixData[2], matrixData[6], matrixData[10]);

        return transform;
    }

    /// <summary>
    /// An SDK error code equal to a defined GeolocationError value is reused as is, and any other
    /// code becomes Unknown.
    /// </summary>
    internal static GeolocationError AsGeolocationError(this EObveLixException exception)
    {
        int errorCode = exception.ErrorCode;
        return Enum.IsDefined(typeof(GeolocationError), errorCode)
            ? (GeolocationError)errorCode
            : GeolocationError.Unknown;
    }

    internal static Services.Exceptions.GeolocationException AsGeolocationException(this EObveLixException exception)
    {
        return new Services.Exceptions.GeolocationException(
            exception.AsGeolocationError(),
            exception.ErrorMessage,
            exception.ErrorDescription);
    }
    #endregion

    #region Internal Members

    /// <summary>
    /// Each of the six bounds is converted from the source unit into the desired linear unit; for
    /// example, MaxX 1000 in meters with feet desired becomes about 3280.84.
    /// </summary>
    internal static GeolocationBoundingBox AsGeolocationBoundingBox(this sBoundingbox3d boundingBox, ForgeTypeId linearUnit,
        Services.UnitConversionOptions desiredUnits)
    {
        return new GeolocationBoundingBox()
        {
            Max = new XYZ(UnitUtils.Convert(boundingBox.MaxX, linearUnit, desiredUnits.GetLinearUnit()), UnitUtils.Convert(boundingBox.MaxY, linearUnit, desiredUnits.GetLinearUnit()), UnitUtils.Convert(boundingBox.MaxZ, linearUnit, desiredUnits.GetLinearUnit())),
            Min = new XYZ(UnitUtils.Convert(boundingBox.MinX, linearUnit, desiredUnits.GetLinearUnit()), UnitUtils.Convert(boundingBox.MinY, linearUnit, desiredUnits.GetLinearUnit()), UnitUtils.Convert(boundingBox.MinZ, linearUnit, desiredUnits.GetLinearUnit())),
        };
    }

    /// <summary>
    /// Copies the bounds as raw numbers, so the box must already be in the unit the SDK side
    /// expects.
    /// </summary>
    internal static sBoundingbox3d AsBoundingBox3d(this GeolocationBoundingBox boundingBox)
    {
        return new sBoundingbox3d()
        {
            MaxX = boundingBox.Max.X,
            MaxY = boundingBox.Max.Y,
            MaxZ = boundingBox.Max.Z,
            MinX = boundingBox.Min.X,
            MinY = boundingBox.Min.Y,
            MinZ = boundingBox.Min.Z,
        };
    }

    /// <summary>
    /// Reads latitude and longitude as degrees and height as meters, then converts them into the
    /// desired angle and linear units.
    /// </summary>
    internal static GeographicalCoordinate AsRevitGeographicCoordinate(this sGeographicCoordinate sourceCoordinate,
        Services.UnitConversionOptions desiredUnits)
    {
        return new GeographicalCoordinate(UnitUtils.Convert(sourceCoordinate.Latitude, UnitTypeId.Degrees, desiredUnits.GetAngleUnit()),
            UnitUtils.Convert(sourceCoordinate.Longitude, UnitTypeId.Degrees, desiredUnits.GetAngleUnit()),
            UnitUtils.Convert(sourceCoordinate.EllipsoidHeight, UnitTypeId.Meters, desiredUnits.GetLinearUnit()));
    }

    /// <summary>
    /// This direction treats the Revit values as internal units; for example, a latitude of π/4
    /// becomes 45 degrees.
    /// </summary>
    internal static sGeographicCoordinate AsPsGeographicCoordinate(this GeographicalCoordinate sourceCoordinate)
    {
        return new sGeographicCoordinate
        {
            Longitude = UnitUtils.ConvertFromInternalUnits(sourceCoordinate.Longitude, UnitTypeId.Degrees),
            Latitude = UnitUtils.ConvertFromInternalUnits(sourceCoordinate.Latitude, UnitTypeId.Degrees),
            EllipsoidHeight = UnitUtils.ConvertFromInternalUnits(sourceCoordinate.EllipsoidHeight, UnitTypeId.Meters)
        };
    }

    /// <summary>
    /// Only the two encodings in CrsEncodingTypeMap convert, and any other value throws
    /// InvalidCrsType.
    /// </summary>
    internal static CrsEncodingType AsCrsEncodingType(this eCrsEncodingTypeEnum crsEncodingType)
    {
        foreach (var keyValuePair in CrsEncodingTypeMap)
        {
            if (keyValuePair.Value == crsEncodingType)
            {
                return keyValuePair.Key;
            }
        }

        throw new Services.Exceptions.GeolocationException(GeolocationError.InvalidCrsType, $"Unsupported CrsEncoding type.: {crsEncodingType}");
    }

    /// <summary>
    /// Converts each axis from linearUnit into the desired linear unit.
    /// </summary>
    internal static XYZ AsXYZ(this sCoordinate coordinate, ForgeTypeId linearUnit, Services.UnitConversionOptions desiredUnits)
    {
        return new XYZ(UnitUtils.Convert(coordinate.X, linearUnit, desiredUnits.GetLinearUnit()),
            UnitUtils.Convert(coordinate.Y, linearUnit, desiredUnits.GetLinearUnit()),
            UnitUtils.Convert(coordinate.Z, linearUnit, desiredUnits.GetLinearUnit()));
    }

    /// <summary>
    /// Copies the values raw, without unit conversion.
    /// </summary>
    internal static sCoordinate AsCoordinate(this XYZ xyz)
    {
        return new sCoordinate { X = xyz.X, Y = xyz.Y, Z = xyz.Z };
    }

    /// <summary>
    /// Copies the values raw; no conversion is applied.
    /// </summary>
    internal static sVector3d AsVector3d(this XYZ xyz, ForgeTypeId? linearUnit = default)
    {
        return new sVector3d { X = xyz.X, Y = xyz.Y, Z = xyz.Z };
    }
    #endregion

    /// <summary>
    /// Used only for reverse lookups by AsCrsEncodingType.
    /// </summary>
    private static Dictionary<CrsEncodingType, eCrsEncodingTypeEnum> CrsEncodingTypeMap { get; } = new()
    {
        [CrsEncodingType.JalranixXmlDefinition] = eCrsEncodingTypeEnum.ADSKXML,
        [CrsEncodingType.Wkt2Definition] = eCrsEncodingTypeEnum.WKT2
    };

    private static Dictionary<ForgeTypeId, eUnitCodes> UnitTypeIdToUnitCodesMap { get; } = new()
    {
        [UnitTypeId.Meters] = eUnitCodes.METERS,
        [UnitTypeId.UsSurveyFeet] = eUnitCodes.USSURVEYFEET,
        [UnitTypeId.Feet] = eUnitCodes.INTERNATIONALFEET
    };

    /// <summary>
    /// The keys are the unit strings that GetForgeTypeId accepts and GetDefaultUnitString returns.
    /// </summary>
    private static Dictionary<string, ForgeTypeId> UnitStringsMap { get; } = new()
    {
        ["meters"] = UnitTypeId.Meters,
        ["survey_feet"] = UnitTypeId.UsSurveyFeet,
        ["international_feet"] = UnitTypeId.Feet
    };

    /// <summary>
    /// The pairs are AtEllipsoidalHeight with REFERENCE_POINT, InverseProjection with UNITY, and
    /// UseScaleFactor with USER_DEFINED.
    /// </summary>
    private static Dictionary<ScaleFactorEstimationMethod, eScaleEstimationMethod> ScaleEstimationMethodsMap { get; } = new()
    {
        { ScaleFactorEstimationMethod.AtEllipsoidalHeight, eScaleEstimationMethod.REFERENCE_POINT },
        { ScaleFactorEstimationMethod.InverseProjection, eScaleEstimationMethod.UNITY },
        { ScaleFactorEstimationMethod.UseScaleFactor, eScaleEstimationMethod.USER_DEFINED }
    };
}
