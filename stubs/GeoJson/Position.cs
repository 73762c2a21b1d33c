// Stand-in for the GeoJSON object library: Position, a coordinate read from a GeoJSON [longitude, latitude, altitude?] array.
namespace GeoJSON.Net.Geometry
{
    public class Position : IPosition
    {
        public Position(double latitude, double longitude, double? altitude = null)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public double? Altitude { get; }
    }
}
