// Stand-in for the GeoJSON object library: GeometryConverter, reads a GeoJSON geometry object ({"type", "coordinates"}) into its class.
using System;
using System.Linq;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Converters
{
    public class GeometryConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IGeometryObject).IsAssignableFrom(objectType);

        /// <summary>
        /// Writing is turned off in this stub, whereas GeoJSON.Net's converter also writes
        /// geometries back out as GeoJSON.
        /// </summary>
        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            JObject geometry = JObject.Load(reader);
            JToken coordinates = geometry["coordinates"];
            string type = (string)geometry["type"];
            // Only four geometry types are read here; GeoJSON.Net also reads MultiPoint,
            // MultiLineString and GeometryCollection.
            return type switch
            {
                "Point" => new Point(ReadPosition(coordinates)),
                "LineString" => ReadLineString(coordinates),
                "Polygon" => ReadPolygon(coordinates),
                "MultiPolygon" => new MultiPolygon(coordinates.Select(ReadPolygon)),
                _ => throw new JsonSerializationException($"Unsupported GeoJSON geometry type '{type}'.")
            };
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

        private static IPosition ReadPosition(JToken p) =>
            new Position((double)p[1], (double)p[0], p.Count() > 2 ? (double?)p[2] : null);

        private static LineString ReadLineString(JToken line) => new LineString(line.Select(ReadPosition));

        private static Polygon ReadPolygon(JToken polygon) => new Polygon(polygon.Select(ReadLineString));
    }
}
