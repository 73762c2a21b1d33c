// Stand-in for the CAD host's data-model API: SiteLocation, the project's place on earth (angles in radians).
using Autodesk.Revit.DB.Geolocation;

namespace Autodesk.Revit.DB
{
    public class SiteLocation : Element
    {
        private GeolocationBase m_geolocation;

        /// <summary>Prepares the coordinate-system library's data; the stand-in's library needs none.</summary>
        public static void InitGeoCoordinateSystem()
        {
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>Geolocated once a geolocation (from online maps) has been set.</summary>
        public bool IsGeolocated() => m_geolocation != null;

        /// <summary>The geolocation, a new one added when there is none.</summary>
        public GeolocationBase GetGeolocationBase() => m_geolocation ??= new GeolocationBase();
    }
}
