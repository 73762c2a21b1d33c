// Stand-in for the GeoJSON object library: MultiPolygon, a geometry of several polygons.
using System.Collections.Generic;

namespace GeoJSON.Net.Geometry
{
    public class MultiPolygon : IGeometryObject
    {
        public MultiPolygon(IEnumerable<Polygon> polygons) => Coordinates = new List<Polygon>(polygons).AsReadOnly();

        public GeoJSONObjectType Type => GeoJSONObjectType.MultiPolygon;

        public IReadOnlyCollection<Polygon> Coordinates { get; }
    }
}
