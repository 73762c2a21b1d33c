// Stand-in for the GeoJSON object library: Feature, a geometry with its properties.
using System.Collections.Generic;
using GeoJSON.Net.Converters;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;

namespace GeoJSON.Net.Feature
{
    public class Feature
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("geometry")]
        [JsonConverter(typeof(GeometryConverter))]
        public IGeometryObject Geometry { get; set; }

        [JsonProperty("properties")]
        public Dictionary<string, object> Properties { get; set; } = new Dictionary<string, object>();
    }
}
