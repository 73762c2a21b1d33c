using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Holds a schema id and the "properties" bag whose entries become Property objects.
    /// </summary>
    internal sealed class PropertiesComponent
    {
        [JsonProperty("schemaId")]
        public string SchemaId { get; init; } = string.Empty;

        [JsonProperty("properties")]
        public PropertyBag PropertyBag { get; init; } = new();
    }
}
