/*
 * Holds the three top-level JSON fields of ownership transfer data as untyped objects, which
 * callers turn back into JSON text with ToString.
 */
using Newtonsoft.Json;

namespace OrderData.Utils
{
    public class OwnershipTransferData
    {
        [JsonProperty(PropertyName = "geolocation")]
        public object GeoLocation;

        [JsonProperty(PropertyName = "representations")]
        public object Representations;

        [JsonProperty(PropertyName = "attributions")]
        public object Attributions;
    }
}
