/*
 * Property value holding a double read from "value".
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class FloatPropertyValue : IPropertyValue
    {
        [JsonProperty("value")]
        public double Value { get; set; }
    }
}
