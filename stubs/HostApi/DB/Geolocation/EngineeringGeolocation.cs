// Stand-in for the CAD host's data-model API: EngineeringGeolocation, a local engineering coordinate system.
namespace Autodesk.Revit.DB.Geolocation
{
    public class EngineeringGeolocation : GeolocationBase
    {
        public string UniqueId { get; set; } = "";
    }
}
