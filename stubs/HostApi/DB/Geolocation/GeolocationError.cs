// Stand-in for the CAD host's data-model API: GeolocationError.
namespace Autodesk.Revit.DB.Geolocation
{
    public enum GeolocationError
    {
        Success,
        Unknown,
        UnknownUnitCode,
        UnknownScaleMethod,
        InvalidCrsType,
        DatumTransformerLoadFailed,
        AdGeoException,
        InvalidArgument
    }
}
