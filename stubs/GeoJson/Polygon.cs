// Stand-in for the GeoJSON object library: Polygon, a geometry of linear rings (the outer boundary first, then holes).
using System.Collections.Generic;

namespace GeoJSON.Net.Geometry
{
    public class Polygon : IGeometryObject
    {
        public Polygon(IEnumerable<LineString> coordinates) => Coordinates = new List<LineString>(coordinates).AsReadOnly();

        public GeoJSONObjectType Type => GeoJSONObjectType.Polygon;

        public IReadOnlyCollection<LineString> Coordinates { get; }
    }
}
