// Stand-in for the CAD host's data-model API: GeographicalCoordinate (angles in the caller's angle unit, height in its length unit).
namespace Autodesk.Revit.DB.Geolocation
{
    public class GeographicalCoordinate
    {
        public GeographicalCoordinate(double latitude, double longitude, double ellipsoidHeight)
        {
            Latitude = latitude;
            Longitude = longitude;
            EllipsoidHeight = ellipsoidHeight;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public double EllipsoidHeight { get; }
    }
}
