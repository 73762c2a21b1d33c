/*
 * Holds one set of location values. Each numeric value starts as NaN and each string as empty, so
 * a value that was never assigned can be told apart from a real zero.
 */
namespace Autodesk.Revit.UI.Geolocation.Hosts;

internal class LocationSettings
{
    public double Elevation { get; set; } = double.NaN;

    public double Latitude { get; set; } = double.NaN;

    public double Longitude { get; set; } = double.NaN;

    public string GeolocationName { get; set; } = string.Empty;

    public double Rotation { get; set; } = double.NaN;

    public double ExtentLength { get; set; } = double.NaN;

    public double ExtentWidth { get; set; } = double.NaN;

    public string DatumIdentifier { get; set; } = string.Empty;
}
