using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Property value holding an int, also used for booleans as 1 or 0.
    /// </summary>
    public sealed class IntegerPropertyValue : IPropertyValue
    {
        [JsonProperty("value")]
        public int Value { get; set; }
    }
}
