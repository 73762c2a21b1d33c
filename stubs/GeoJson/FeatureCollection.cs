// Stand-in for the GeoJSON object library: FeatureCollection, the features of a GeoJSON file.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GeoJSON.Net.Feature
{
    public class FeatureCollection
    {
        [JsonProperty("features")]
        public List<Feature> Features { get; set; } = new List<Feature>();
    }
}
