using System.Linq;

namespace Autodesk.Revit.DB.Geolocation.Services
{
    /// <summary>
    /// Contract for the location services; every operation is abstract, so behaviour on malformed
    /// JSON, null input or failure belongs to each implementation.
    /// </summary>
    internal abstract class GeoTransformsProvider
    {
        /// <summary>
        /// Compute rigid/similarity (including non-uniform scale) transformation based on sourceGeolocation to target CRS.
        /// </summary>
        /// <param name="sourceGeolocation">Source Geolocation Definition in JSON(GeoJson) </param>
        /// <param name="targetCRS">Target CRS Definition(JSON)</param>
        /// <param name="transformType">Affine type to compute</param>
        public abstract Transform CalculateGeolocationToCRSTransform(Document document, string sourceGeolocation, string targetCRS, TransformationType transformType);

        /// <summary>
        /// Compute rigid/similarity (including non-uniform scale) transformation based on sourceGeolocation to target geolocation.
        /// </summary>
        /// <param name="sourceGeolocationJson">Source Geolocation Definition in JSON(GeoJson) </param>
        /// <param name="targetGeolocationJson">Target Geolocation Definition in JSON(GeoJson)</param>
        /// <param name="transformType">Affine type to compute</param>
        public abstract Transform CalculateGeolocationToGeolocationTransform(Document document, string sourceGeolocationJson, string targetGeolocationJson, TransformationType transformType);

        /// <summary>
        /// Transform a Geolocation coordinate to a WGS84 Lat/Lon coordinate
        /// </summary>
        public abstract bool TryTransformCoordinateToWGS84(string sourceGeolocationJson, double latitude, double longitude, out double wgs84Latitude, out double wgs84Longitude);

        /// <summary>
        /// Converts geolocation units to desired Revit unit.
        /// </summary>
        public abstract GeolocationBase ConvertGeolocation(GeolocationBase sourceGeolocation, UnitConversionOptions desiredUnits);

        /// <summary>
        /// Create derived geolocation from base geolocation.
        /// </summary>
        public abstract DerivedGeolocation CreateDerivedGeolocation(GeolocationBase baseGeolocation , string name, Transform transform, UnitConversionOptions units, GeolocationBoundingBox extent = null);
    }
}
