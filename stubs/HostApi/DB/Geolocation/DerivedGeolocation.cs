// Stand-in for the CAD host's data-model API: DerivedGeolocation.
namespace Autodesk.Revit.DB.Geolocation
{
    public class DerivedGeolocation : GeolocationBase
    {
    }
}
