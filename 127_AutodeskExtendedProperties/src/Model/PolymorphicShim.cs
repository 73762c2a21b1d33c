/*
 * Base for JSON objects whose concrete type depends on their "schemaId". Json.NET stores the id in
 * SchemaId and every other property in m_data. Once deserialization finishes, OnDeserializedImpl
 * lets the subclass pick a type and rebuild it from m_data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;

namespace Autodesk.ExtendedProperties.Model
{
    public abstract class PolymorphicShim
    {
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            OnDeserializedImpl();
        }

        protected abstract void OnDeserializedImpl();

        protected T? ToObject<T>() where T : new()
        {
            // Builds the target only from m_data, which excludes "schemaId" because that key maps
            // to a declared property.
            var j_token = JToken.FromObject(m_data);
            return j_token.ToObject<T>();
        }

        [JsonProperty("schemaId")]
        public string SchemaId { get; init; } = string.Empty;

        [JsonExtensionData]
        protected Map<JToken> m_data = new();
    }
}
