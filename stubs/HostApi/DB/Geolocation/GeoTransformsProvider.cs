// Stand-in for the CAD host's geolocation transforms service (coordinate-system library); not registered here.
namespace Autodesk.Revit.DB.Geolocation.Services
{
    public class GeoTransformsProvider
    {
        /// <summary>Re-expresses a geolocation in other units; the coordinate-system library is not in the stand-in.</summary>
        public GeolocationBase ConvertGeolocation(GeolocationBase geolocation, UnitConversionOptions options) =>
            throw new System.NotSupportedException("The coordinate-system library is not available.");

        public DerivedGeolocation CreateDerivedGeolocation(GeolocationBase baseGeolocation, string name, Transform transform,
            UnitConversionOptions options, GeolocationBoundingBox extent) =>
            throw new System.NotSupportedException("The coordinate-system library is not available.");
    }
}
