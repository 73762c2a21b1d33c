using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;

namespace Autodesk.Revit.UI.Geolocation.Hosts;

/// <summary>
/// Converter class used to convert latitude and longitude values to string and vice-versa.
/// </summary>
internal class LatLongConverter : UnitConverter
{
    private Units? _unitsForConversion;

    /// <summary>
    /// Returns the parsed value in degrees represented as double.
    /// </summary>
    public double ValueInDegrees { get; }

    /// <summary>
    /// Returns whether the value could be correctly parsed.
    /// </summary>
    public bool IsValid { get; }

    /// <summary>
    /// Returns the formatted string value of the parsed latitude or longitude.
    /// </summary>
    public string FormattedValue { get; }

    public LatLongConverter(string latlongValueString)
    {
        // With no active document the units stay null, so GetUnits returns null and no display
        // overrides are applied.
        Document? document = GeolocationUIApplication.UIApplication?.ActiveUIDocument?.Document;
        _unitsForConversion = document?.GetUnits();

        // Overrides must be in place before parsing and formatting, since both read them.
        SetupOverrides();

        // Get lat or long parsed value
        IsValid = ParseLatLong(latlongValueString, out double value);

        // Setup latitude and longitude degree values
        ValueInDegrees = IsValid ? UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Degrees) : 0;
        // An unparsable or empty input yields IsValid false, zero degrees and an empty string
        // rather than an exception.
        FormattedValue = IsValid ? FormatValue(value) : string.Empty;
    }

    protected override ForgeTypeId GetSpecTypeId()
    {
        return SpecTypeId.Angle;
    }

    protected override Units? GetUnits()
    {
        return _unitsForConversion;
    }

    private void SetupOverrides()
    {
        FormatOptions? formatOptions = GetUnits()?.GetFormatOptions(GetSpecTypeId());
        var unitTypeId = formatOptions?.GetUnitTypeId();
        // Only angle units are forced to degrees at 1E-08; any other unit keeps the document's own
        // accuracy.
        if (unitTypeId == UnitTypeId.Radians || unitTypeId == UnitTypeId.Gradians || unitTypeId == UnitTypeId.Degrees)
        {
            // Other rotation units like rad and grad can be mapped to degrees.
            OverrideFormatUnit = UnitTypeId.Degrees;

            // Given that latitude and longitude values are between [-90,90] and [-180,180], an accuracy of E-8 should suffice.
            Accuracy = 1E-08; 
            
            // Keep displaying trailing zeroes
            SuppressTrailingZeroes = false;
        }
        else
        {
            OverrideAccuracy = false;
        }

        // Avoid digit grouping on lat/long for better editability.
        UseDigitGrouping = false;
    }

    private bool ParseLatLong(string latLong, out double internalValue)
    {
        if (string.IsNullOrEmpty(latLong))
        {
            internalValue = 0;
            return false;
        }

        // A plain invariant-culture number is taken as degrees first, so "12.5" parses the same
        // whatever the user's locale; only text that fails this falls back to unit-aware parsing.
        if (double.TryParse(latLong, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value))
        {
            // Values are held in internal angle units and only converted to degrees for
            // ValueInDegrees, so FormatValue receives the internal value.
            internalValue = UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Degrees);
            return true;
        }

        return ParseValue(latLong, out internalValue, out _);
    }
}
