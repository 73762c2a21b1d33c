/*
 * After Json.NET fills BindingsMap from the "bindings" object, converts each keyed entry into a
 * Binding whose schema id is the key joined to that entry's version.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class BindingsComponent
    {
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Bindings is filled only here, so a component built in code has an empty list.
            foreach (var (guid, binding) in BindingsMap)
            {
                Bindings.Add(binding.ToBinding(guid));
            }
        }

        [JsonProperty("schemaId")]
        public string SchemaId { get; init; } = string.Empty;

        [JsonProperty("bindings")]
        internal Map<VersionedBinding> BindingsMap { get; init; } = new();

        public List<Binding> Bindings { get; } = new();
    }
}
