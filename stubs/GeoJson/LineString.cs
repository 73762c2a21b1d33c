// Stand-in for the GeoJSON object library: LineString, a geometry of two or more positions.
using System.Collections.Generic;

namespace GeoJSON.Net.Geometry
{
    public class LineString : IGeometryObject
    {
        public LineString(IEnumerable<IPosition> coordinates) => Coordinates = new List<IPosition>(coordinates).AsReadOnly();

        public GeoJSONObjectType Type => GeoJSONObjectType.LineString;

        public IReadOnlyCollection<IPosition> Coordinates { get; }
    }
}
