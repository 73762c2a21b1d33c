// Stand-in for the CAD host's data-model API: GeolocationType, the kind of a geolocation.
namespace Autodesk.Revit.DB.Geolocation
{
    public enum GeolocationType
    {
        Basic,
        Advanced,
        Engineering,
        Derived
    }
}
