/*
 * Wraps calls into the ObveLix SDK for several tasks: looking up a default datum by country,
 * moving a geographic coordinate from the datum found in a geolocation's JSON to WGS84,
 * transforming between named datums, creating derived geolocations, building default extents and
 * checking SDK handles. The public entry points that use the SDK's coordinate services call
 * SiteLocation.InitGeoCoordinateSystem first. SDK errors surface as a GeolocationException through
 * AsGeolocationException, or as a false result in the Try method.
 * TryTransformGeolocationCoordinateToWGS84 chains a CRS accessor, TryGetDatumIdentifier and
 * TransformCoordinates.
 */
using ObveLix;
using ApsGeolocation = ObveLix;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB.Geolocation.Utils;

/// <summary>
/// Datum metadata returned by the platform services helper.
/// </summary>
public readonly struct DatumInfo
{
    /// <summary>
    /// Datum name associated with the country configuration.
    /// </summary>
    public string DatumName { get; init; }

    /// <summary>
    /// EPSG code for the configured datum.
    /// </summary>
    public int DatumEpsg { get; init; }
}

/// <summary>
/// Geographic coordinate in decimal degrees (latitude/longitude) and elevation in the same units as the source.
/// </summary>
public readonly struct GeographicCoordinateValues
{
    /// <summary>
    /// Latitude in decimal degrees.
    /// </summary>
    public double Latitude { get; init; }

    /// <summary>
    /// Longitude in decimal degrees.
    /// </summary>
    public double Longitude { get; init; }

    /// <summary>
    /// Ellipsoidal height in the units of the source geolocation.
    /// </summary>
    public double Elevation { get; init; }
}

/// <summary>
/// Utilities for working with the Autodesk.ObveLix SDK.
/// </summary>
public static class SDKUtils
{
    #region Public Properties

    /// <summary>
    /// Default world extent
    /// </summary>
    public static double DefaultRadius { get; } = UnitUtils.ConvertToInternalUnits(1000, UnitTypeId.Meters);

    /// <summary>
    /// Default WGS84 datum used when platform services cannot resolve datum information.
    /// </summary>
    public static DatumInfo WGS84DefaultDatum { get; } = new()
    {
        DatumName = DefaultWGS84DatumName,
        DatumEpsg = DefaultWGS84DatumEpsg
    };

    #endregion

    #region Private Members

    private const int DefaultWGS84DatumEpsg = 6326;
    private const string DefaultWGS84DatumName = "World Geodetic System 1984";
    /// <summary>
    /// This is the target identifier for the WGS84 conversion; a source identifier equal to it,
    /// ignoring case, makes TransformCoordinates return the input unchanged.
    /// </summary>
    private const string WGS84DatumIdentifier = "WGS84";

    /// <summary>
    /// Captures the text between DatumId tags in an XML CRS definition; for example,
    /// &lt;DatumId&gt;WGS84&lt;/DatumId&gt; gives WGS84.
    /// </summary>
    private static readonly Regex s_JalranixXmlDatumId =
        new(@"<DatumId>([^<]+)</DatumId>", RegexOptions.Compiled);

    /// <summary>
    /// Captures the first quoted name after DATUM[ in a WKT2 definition, and only the first
    /// occurrence in the text is used.
    /// </summary>
    private static readonly Regex s_Wkt2DatumName =
        new(@"DATUM\[""([^""]+)""", RegexOptions.Compiled);
    #endregion

    #region Public Members

    /// <summary>
    /// Returns datum information for the supplied country code using platform services.
    /// If the request fails or no datum is returned, <see cref="WGS84DefaultDatum"/> is returned instead.
    /// </summary>
    public static DatumInfo GetDefaultDatumForCountry(string? countryCode)
    {
        // Coordinate system support is initialised before the factory is requested.
        SiteLocation.InitGeoCoordinateSystem();

        try
        {
            CPsCrsFactory factory = Wrapper.GetPsCrsFactory();
            // A null country code is sent to the SDK as an empty string.
            factory.GetDefaultDatumForCountry(countryCode ?? string.Empty, out int datumEpsg, out string datumName);

            // A null or empty datum name from the SDK falls back to WGS84DefaultDatum, and the
            // EPSG value that came back is discarded.
            if (string.IsNullOrEmpty(datumName))
                return WGS84DefaultDatum;

            return new DatumInfo
            {
                DatumName = datumName,
                DatumEpsg = datumEpsg
            };
        }
        catch (EObveLixException sdkEx)
        {
            // SDK exceptions are rethrown as GeolocationException with the error code mapped and
            // the message and description carried over.
            throw sdkEx.AsGeolocationException();
        }
    }

    /// <summary>
    /// Returns true with a converted coordinate only when the JSON parses, the geolocation is of a
    /// supported kind, a datum identifier can be extracted from it and the transform completes
    /// without an SDK exception.
    /// </summary>
    public static bool TryTransformGeolocationCoordinateToWGS84(
        string geolocationJson,
        GeographicCoordinateValues coordinate,
        out GeographicCoordinateValues wgs84Coordinate)
    {
        // The output is preset to the input, so every false return hands the caller's coordinate
        // back unchanged.
        wgs84Coordinate = coordinate;

        if (string.IsNullOrWhiteSpace(geolocationJson))
        {
            return false;
        }

        SiteLocation.InitGeoCoordinateSystem();

        try
        {
            CPsGeolocService geolocationService = Wrapper.GetPsGeolocService();
            CGeolocation geolocation = geolocationService.LoobveLixFromJson(geolocationJson);

            // Advanced geolocations expose their datum through the base CRS, and basic and derived
            // ones through the primary CRS; engineering and any other kind map to null, so the
            // method returns false.
            Func<eCrsEncodingTypeEnum, CCoordinateReferenceSystem>? crsAccessor =
                geolocation switch
                {
                    CAdvancedGeolocation advancedGeolocation => advancedGeolocation.GetBaseCoordinateReferenceSystem,
                    CBasicGeolocation or CDerivedGeolocation => geolocation.GetPrimaryCoordinateReferenceSystem,
                    _ => null
                };

            if (crsAccessor is null || !TryGetDatumIdentifier(crsAccessor, out string? sourceDatumIdentifier))
            {
                return false;
            }

            // An extracted identifier of WGS84, ignoring case, comes back from
            // TransformCoordinates unchanged.
            wgs84Coordinate = TransformCoordinates(sourceDatumIdentifier, WGS84DatumIdentifier, coordinate);
            return true;
        }
        catch (EObveLixException)
        {
            // Only EObveLixException becomes false here; exceptions of other types from
            // TransformCoordinates reach the caller.
            return false;
        }
    }

    #endregion

    #region Internal Members

    /// <summary>
    /// Walks the encodings in enum order and returns the first datum identifier it finds. Each
    /// non-blank definition is tried against the XML pattern first and then the WKT2 pattern,
    /// whatever its encoding, and a definition that matches neither moves the search on to the next
    /// encoding.
    /// </summary>
    private static bool TryGetDatumIdentifier(
        Func<eCrsEncodingTypeEnum, CCoordinateReferenceSystem> crsAccessor,  out string? datumIdentifier)
    {
        datumIdentifier = null;

        foreach (var encoding in Enum.GetValues<eCrsEncodingTypeEnum>())
        {
            CCoordinateReferenceSystem crs = crsAccessor(encoding);
            if (!IsValid(crs)) continue;

            string? definition = crs.GetDefinition();
            if (string.IsNullOrWhiteSpace(definition)) continue;

            Match match = s_JalranixXmlDatumId.Match(definition);
            if (!match.Success)
                match = s_Wkt2DatumName.Match(definition);

            if (match.Success)
            {
                // Group 1 holds the captured name without its surrounding tags or quotes.
                datumIdentifier = match.Groups[1].Value;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Null identifiers become empty strings, so two nulls compare equal and the input is returned
    /// without any SDK call.
    /// </summary>
    public static GeographicCoordinateValues TransformCoordinates(
        string? sourceDatumIdentifier,
        string? targetDatumIdentifier,
        GeographicCoordinateValues coordinate)
    {
        SiteLocation.InitGeoCoordinateSystem();

        var sourceDatum = sourceDatumIdentifier ?? string.Empty;
        var targetDatum = targetDatumIdentifier ?? string.Empty;

        if (string.Equals(sourceDatum, targetDatum, StringComparison.OrdinalIgnoreCase))
            return coordinate;

        try
        {
            CPsCrsFactory factory = Wrapper.GetPsCrsFactory();
            // The transformer is looked up by the identifier strings exactly as given; an invalid
            // handle becomes a GeolocationException with DatumTransformerLoadFailed.
            CTransformer transformer = factory.LoadTransformerByDatums(sourceDatum, targetDatum);
            if (!IsValid(transformer))
            {
                throw new Services.Exceptions.GeolocationException(
                    GeolocationError.DatumTransformerLoadFailed,
                    "Failed to load datum transformer.",
                    $"Unable to load transformer from '{sourceDatum}' to '{targetDatum}'.");
            }

            double longitude = coordinate.Longitude;
            double latitude = coordinate.Latitude;
            double elevation = coordinate.Elevation;

            // The transformer writes longitude first, then latitude, then elevation, and the
            // result is rebuilt from those outputs.
            transformer.Transform(out longitude, out latitude, out elevation);

            return new GeographicCoordinateValues { Latitude = latitude, Longitude = longitude, Elevation = elevation };
        }
        catch (EObveLixException sdkEx)
        {
            throw sdkEx.AsGeolocationException();
        }
    }

    /// <summary>
    /// Rebuilds the base in the SDK from its stored JSON and reference id, then creates the derived
    /// geolocation there with the transform as a 4x4 matrix. The result is converted back to a
    /// Revit DerivedGeolocation under a new GUID reference id.
    /// </summary>
    internal static DerivedGeolocation CreateDerivedGeolocation(GeolocationBase baseLocation, string? name,
        string? description, Services.UnitConversionOptions units, Transform derivingOperation,
        GeolocationBoundingBox? extent = default)
    {
        try
        {
            GeolocationJsonRecord baseRecord = baseLocation.GetJsonRepresentation();

            // A null or empty extent is replaced by a default extent around the origin in the
            // linear unit of units; a supplied extent is passed through without unit conversion.
            ApsGeolocation.CDerivedGeolocation sdkGeolocation = Wrapper.GetPsGeolocService().CreateDerivedGeolocation(name,
                Wrapper.GetPsHelper().CreateReference(baseRecord.ReferenceId),
                Wrapper.GetPsGeolocService().LoobveLixFromJson(baseRecord.Json),
                derivingOperation.AsMatrix44d(),
                extent?.IsEmpty() ?? true
                    ? CreateDefaultExtent(units.GetLinearUnit(), XYZ.Zero).AsBoundingBox3d()
                    : extent.AsBoundingBox3d());
            // The description is set after creation because the SDK creation call takes only a
            // name.
            sdkGeolocation.SetDescription(description);

            return sdkGeolocation.AsDerivedGeolocation(units, Guid.NewGuid().ToString());
        }
        catch (EObveLixException sdkEx)
        {
            throw sdkEx.AsGeolocationException();
        }
    }

    #endregion

    /// <summary>
    /// Builds a square that reaches DefaultRadius (1000 m) on each side of center in X and Y and is
    /// flat in Z; with meters and the origin as center, Min is (-1000, -1000, 0) and Max is (1000,
    /// 1000, 0). The center must already be in desiredUnit.
    /// </summary>
    internal static GeolocationBoundingBox CreateDefaultExtent(ForgeTypeId desiredUnit, XYZ center) => new()
    {
        Max = new XYZ(center.X + UnitUtils.ConvertFromInternalUnits(DefaultRadius, desiredUnit),
                center.Y + UnitUtils.ConvertFromInternalUnits(DefaultRadius, desiredUnit),
                center.Z),
        Min = new XYZ(center.X - UnitUtils.ConvertFromInternalUnits(DefaultRadius, desiredUnit),
                center.Y - UnitUtils.ConvertFromInternalUnits(DefaultRadius, desiredUnit),
                center.Z),
    };

    /// <summary>
    /// Checks that a CBase object is not null and has a non-null handle.
    /// </summary>
    public static bool IsValid(CBase? cBase) => cBase != null && cBase.GetHandle() != default;
}
