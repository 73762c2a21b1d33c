// Stand-in for the CAD host's data-model API: GeolocationBase.
namespace Autodesk.Revit.DB.Geolocation
{
    public class GeolocationBase : APIObject
    {
    }
}
