// Stand-in for the CAD host's data-model API: GeolocationBoundingBox.
namespace Autodesk.Revit.DB.Geolocation
{
    public class GeolocationBoundingBox : APIObject
    {
    }
}
