// Stand-in for the CAD host's data-model API: GeolocationError.
namespace Autodesk.Revit.DB.Geolocation
{
    public enum GeolocationError
    {
        Success,
        /// <summary>No error: the same value as Success, under the name the UI side reads.</summary>
        None = Success,
        Unknown,
        UnknownUnitCode,
        UnknownScaleMethod,
        InvalidCrsType,
        DatumTransformerLoadFailed,
        AdGeoException,
        InvalidArgument
    }
}
