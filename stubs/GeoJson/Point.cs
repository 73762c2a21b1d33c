// Stand-in for the GeoJSON object library: Point, a geometry of one position.
namespace GeoJSON.Net.Geometry
{
    public class Point : IGeometryObject
    {
        public Point(IPosition coordinates) => Coordinates = coordinates;

        public GeoJSONObjectType Type => GeoJSONObjectType.Point;

        public IPosition Coordinates { get; }
    }
}
