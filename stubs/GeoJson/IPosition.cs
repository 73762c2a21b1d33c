// Stand-in for the GeoJSON object library: IPosition, a coordinate (longitude, latitude and an optional altitude).
namespace GeoJSON.Net.Geometry
{
    public interface IPosition
    {
        double Latitude { get; }

        double Longitude { get; }

        double? Altitude { get; }
    }
}
