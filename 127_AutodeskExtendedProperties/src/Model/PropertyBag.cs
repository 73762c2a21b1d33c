using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Json.NET puts every key of the "properties" object into m_data. Once deserialization
    /// finishes, each entry is converted and added to Properties using its key as the schema id
    /// stem.
    /// </summary>
    public sealed class PropertyBag
    {
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            foreach (var (guid, token) in m_data)
            {
                var versioned_property = token.ToObject<VersionedPropertyValue>();
                // Entries that convert to null are skipped; a blank key makes ToProperty throw.
                if (versioned_property != null)
                {
                    Properties.Add(versioned_property.ToProperty(guid!));
                }
            }
        }

        [JsonExtensionData]
        internal Map<JToken> m_data = new();

        public List<Property> Properties { get; } = new();
    }
}
