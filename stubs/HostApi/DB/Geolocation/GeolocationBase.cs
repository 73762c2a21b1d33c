// Stand-in for the CAD host's data-model API: GeolocationBase.
namespace Autodesk.Revit.DB.Geolocation
{
    public class GeolocationBase : APIObject
    {
        /// <summary>The geolocation as JSON, as the model stores it.</summary>
        public string Json { get; set; } = "{}";

        public string GetJson() => Json;
    }
}
