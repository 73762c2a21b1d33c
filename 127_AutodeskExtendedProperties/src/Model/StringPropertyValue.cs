using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Property value holding a string that could not be read as an integer.
    /// </summary>
    public sealed class StringPropertyValue : IPropertyValue
    {
        [JsonProperty("value")]
        public string Value { get; set; } = string.Empty;
    }
}
