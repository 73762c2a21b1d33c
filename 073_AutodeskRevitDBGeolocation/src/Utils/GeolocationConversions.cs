/*
 * Converts geolocation objects from the ObveLix SDK into the Revit-side GeolocationBase family.
 * AsGeolocationBase picks one of four typed converters by runtime type, and each converter first
 * calls CopyBaseLocationData for the fields they share and then adds its own. Lengths are
 * converted from the source geolocation's unit, or from meters where the SDK gives meters, into
 * the linear unit of the supplied UnitConversionOptions. Angles are converted from degrees into
 * its angle unit. Derived geolocations go back through AsGeolocationBase to convert their base.
 */
using ObveLix;
using ApsGeolocation = ObveLix;
using CCoordinateReferenceSystem = ObveLix.CCoordinateReferenceSystem;

namespace Autodesk.Revit.DB.Geolocation.Utils;

internal static class GeolocationConversions
{
    /// <summary>
    /// Beyond the shared data, this collects base horizontal and vertical CRS definitions for every
    /// encoding value of the SDK enum and skips any encoding for which the SDK returns an invalid
    /// CRS.
    /// </summary>
    internal static AdvancedGeolocation AsAdvancedGeolocation(this ApsGeolocation.CAdvancedGeolocation geolocation,
        Services.UnitConversionOptions desiredUnits, string referenceId)
    {
        var am360Geolocation = new AdvancedGeolocation();
        geolocation.CopyBaseLocationData(am360Geolocation, desiredUnits, referenceId);

        // An encoding that has a valid CRS but no entry in CrsEncodingTypeMap makes
        // AsCrsEncodingType throw a GeolocationException with InvalidCrsType.
        foreach (eCrsEncodingTypeEnum crsEncodingType in Enum.GetValues<eCrsEncodingTypeEnum>())
        {
            CCoordinateReferenceSystem crs = geolocation.GetBaseCoordinateReferenceSystem(crsEncodingType);
            if (SDKUtils.IsValid(crs))
            {
                am360Geolocation.AddBaseCoordinateReferenceSystem(crsEncodingType.AsCrsEncodingType(),
                    crs.GetDefinition());
            }

            crs = geolocation.GetBaseVerticalCoordinateReferenceSystem(crsEncodingType);
            if (SDKUtils.IsValid(crs))
            {
                am360Geolocation.AddBaseVerticalCoordinateReferenceSystem(crsEncodingType.AsCrsEncodingType(),
                    crs.GetDefinition());
            }
        }

        // Reference points are expressed in the geolocation's own unit, so they are converted from
        // that unit rather than from meters.
        ForgeTypeId linearUnit = geolocation.GetUnit().AsForgeTypeId();

        am360Geolocation.CombinedScaleFactor = geolocation.GetCombinedScale();
        sCoordinate referencePoint = new();
        geolocation.GetReferencePoint(out referencePoint);
        am360Geolocation.ReferencePoint = referencePoint.AsXYZ(linearUnit, desiredUnits);
        // The same sCoordinate variable is filled again for the local point; the reference point
        // has already been turned into a new XYZ, so reusing the variable does not change it.
        geolocation.GetLocalReferencePoint(out referencePoint);
        am360Geolocation.LocalReferencePoint = referencePoint.AsXYZ(linearUnit, desiredUnits);
        sScaleOption scaleOption = new();
        geolocation.GetScaleOption(out scaleOption);
        // Ellipsoid height is read as meters whatever the geolocation's unit is; for example, 100
        // with a feet linear unit becomes about 328.08.
        am360Geolocation.EllipsoidHeight =
            UnitUtils.Convert(scaleOption.EllipsoidHeight, UnitTypeId.Meters, desiredUnits.GetLinearUnit());
        am360Geolocation.ScaleFactorEstimationMethod =
            scaleOption.ScaleFactorEstimationMethod.AsScaleFactorEstimationMethod();

        return am360Geolocation;
    }

    internal static BasicGeolocation AsBasicGeolocation(this ApsGeolocation.CBasicGeolocation geolocation,
        Services.UnitConversionOptions desiredUnits, string referenceId)
    {
        var basicGeolocation = new BasicGeolocation();
        geolocation.CopyBaseLocationData(basicGeolocation, desiredUnits, referenceId);

        // Rotation arrives in degrees; with a radian angle unit, 90 becomes about 1.5708.
        basicGeolocation.Rotation =
            UnitUtils.Convert(geolocation.GetRotation(), UnitTypeId.Degrees, desiredUnits.GetAngleUnit());
        basicGeolocation.SetGeographicReferencePoint(geolocation.GetGeographicReferencePoint().AsRevitGeographicCoordinate(desiredUnits));
        foreach (eCrsEncodingTypeEnum crsEncodingType in Enum.GetValues<eCrsEncodingTypeEnum>())
        {
            // Only the CRS definitions of the geographic reference point are gathered here, and
            // the encoding that is recorded comes from the CRS itself rather than from the loop
            // variable.
            CCoordinateReferenceSystem crs = geolocation.GetGeographicReferencePointCRS(crsEncodingType);
            if (SDKUtils.IsValid(crs))
            {
                basicGeolocation.AddGeographicReferencePointCRS(
                    crs.GetCrsEncodingType().AsCrsEncodingType(), crs.GetDefinition());
            }
        }

        return basicGeolocation;
    }

    internal static DerivedGeolocation AsDerivedGeolocation(this ApsGeolocation.CDerivedGeolocation geolocation,
        Services.UnitConversionOptions desiredUnits, string referenceId)
    {
        var derivedGeolocation = new DerivedGeolocation();
        geolocation.CopyBaseLocationData(derivedGeolocation, desiredUnits, referenceId);

        CGeolocation baseGeolocation = geolocation.GetBaseGeolocation();
        // The base's identifier from the SDK reference becomes its reference id; if that
        // identifier is null or empty, AsGeolocationBase substitutes a new GUID.
        string baseId = geolocation.GetBaseGeolocationReference().GetIdentifierId();

        // Because the base is converted through AsGeolocationBase, a chain of derived geolocations
        // is converted recursively; an unsupported base type yields null here.
        derivedGeolocation.SetBaseGeolocationReference(baseGeolocation.AsGeolocationBase(desiredUnits, baseId));
        // The deriving matrix becomes a Revit Transform by reading fixed matrix indices, and no
        // unit conversion is applied to it.
        derivedGeolocation.SetDerivingOperation(geolocation.GetDerivingOperation().AsTransform());

        return derivedGeolocation;
    }

    internal static EngineeringGeolocation AsEngineeringGeolocation(this ApsGeolocation.CEngineeringGeolocation geolocation,
        Services.UnitConversionOptions desiredUnits, string referenceId)
    {
        var engineeringGeolocation = new EngineeringGeolocation();
        geolocation.CopyBaseLocationData(engineeringGeolocation, desiredUnits, referenceId);

        // Engineering geolocations add only the unique id to the shared data.
        engineeringGeolocation.UniqueId = geolocation.GetUniqueID();

        return engineeringGeolocation;
    }

    internal static GeolocationBase? AsGeolocationBase(this ApsGeolocation.CGeolocation geolocation,
        Services.UnitConversionOptions desiredUnits, string? refId = default)
    {
        // A caller-supplied id is kept, while a null or empty one gets a fresh GUID string, so two
        // conversions of the same object without an id get different reference ids.
        var referenceId = !string.IsNullOrEmpty(refId) ? refId : Guid.NewGuid().ToString();
        // The type tests run in this order, and the first match decides the converter.
        if (geolocation is ApsGeolocation.CAdvancedGeolocation am360Geolocation)
        {
            return am360Geolocation.AsAdvancedGeolocation(desiredUnits, referenceId);
        }
        if (geolocation is ApsGeolocation.CBasicGeolocation basicGeolocation)
        {
            return basicGeolocation.AsBasicGeolocation(desiredUnits, referenceId);
        }
        if (geolocation is ApsGeolocation.CDerivedGeolocation derivedGeolocation)
        {
            return derivedGeolocation.AsDerivedGeolocation(desiredUnits, referenceId);
        }
        if (geolocation is ApsGeolocation.CEngineeringGeolocation engGeolocation)
        {
            return engGeolocation.AsEngineeringGeolocation(desiredUnits, referenceId);
        }

        // Any other subtype posts an in-house debug warning and returns null, which callers must
        // handle.
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Unsupported CGeolocation type!", "Sam Porter", "11/5/2025");
        return default;
    }

    private static void CopyBaseLocationData(this CGeolocation sourceGeolocation, GeolocationBase geolocationBase,
        Services.UnitConversionOptions desiredUnits, string? referenceId)
    {
        ForgeTypeId linearUnit = sourceGeolocation.GetUnit().AsForgeTypeId();

        // The record keeps the SDK's own JSON, the reference id and the unconverted source unit,
        // which lets the SDK rebuild the object later, as CreateDerivedGeolocation does from Json
        // and ReferenceId.
        var jsonRecord = new GeolocationJsonRecord
        {
            Json = sourceGeolocation.ToApsJson(),
            ReferenceId = referenceId
        };
        jsonRecord.SetLinearUnit(linearUnit);
        geolocationBase.SetJsonRepresentation(jsonRecord);

        // The extent and each fit point are converted from the source unit into the desired linear
        // unit.
        geolocationBase.SetExtent(sourceGeolocation.GetExtent().AsGeolocationBoundingBox(linearUnit, desiredUnits));
        geolocationBase.Name = sourceGeolocation.GetName();
        sourceGeolocation.GetFitPoints(out sCoordinate[] fitPoints);
        foreach (var fitPoint in fitPoints)
        {
            geolocationBase.AddFitPoint(fitPoint.AsXYZ(linearUnit, desiredUnits));
        }

        // Primary CRS definitions are added for every encoding that has a valid CRS.
        foreach (eCrsEncodingTypeEnum crsEncodingType in Enum.GetValues<eCrsEncodingTypeEnum>())
        {
            CCoordinateReferenceSystem crs = sourceGeolocation.GetPrimaryCoordinateReferenceSystem(crsEncodingType);
            if (SDKUtils.IsValid(crs))
            {
                geolocationBase.AddPrimaryCRS(crsEncodingType.AsCrsEncodingType(), crs.GetDefinition());
            }
        }
    }
}
