// Stand-in for the CAD host's data-model API: SiteLocation, the project's place on earth (angles in radians).
using System.Linq;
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

        /// <summary>The weather station chosen for the site; none until a user picks one.</summary>
        public string WeatherStationName { get; set; } = "";

        /// <summary>Downloads the station's weather file; the stand-in reaches no weather service and writes nothing.</summary>
        public bool DownloadWeatherFile(string path) => false;

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// Geolocates the site by a geographic point (angles in radians) on a datum, through the creating server of the
        /// host's geolocation service; without that server the site stays as it is and the answer is Unknown.
        /// </summary>
        public GeolocationError SetBasicGeolocationWithDatum(GeographicalCoordinate point, double rotation, double extentLength,
            double extentWidth, string datumIdentifier, string name)
        {
            var service = ExternalService.ExternalServiceRegistry.GetService(ExternalService.ExternalServices.BuiltInExternalServices.GeolocationServices);
            ICreateGeolocationServer creator = service?.GetRegisteredServerIds().Select(service.GetServer).OfType<ICreateGeolocationServer>().FirstOrDefault();
            if (creator == null) return GeolocationError.Unknown;
            var data = new BasicGeolocationData(point)
            {
                Rotation = rotation, ExtentLength = extentLength, ExtentWidth = extentWidth, DatumIdentifier = datumIdentifier, Name = name ?? ""
            };
            GeolocationError error = creator.CreateBasicGeolocation(data);
            if (error == GeolocationError.Success)
            {
                m_geolocation = data.GetGeolocation();
                Latitude = point.Latitude;
                Longitude = point.Longitude;
            }

            return error;
        }

        /// <summary>Geolocated once a geolocation (from online maps) has been set.</summary>
        public bool IsGeolocated() => m_geolocation != null;

        /// <summary>The geolocation, a new one added when there is none.</summary>
        public GeolocationBase GetGeolocationBase() => m_geolocation ??= new GeolocationBase();
    }
}
