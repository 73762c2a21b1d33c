/*
 * One versioned entry in the "bindings" map, holding an object filter and a version that defaults
 * to "1.0.0". ToBinding turns it into a public Binding.
 */
using Newtonsoft.Json;
using System;

namespace Autodesk.ExtendedProperties.Model
{
    internal class VersionedBinding
    {
        internal Binding ToBinding(string schemaIdStem)
        {
            // A null or whitespace key throws ArgumentException; for key "k" with version "2.1.0"
            // the id becomes "k-2.1.0".
            ArgumentException.ThrowIfNullOrWhiteSpace(schemaIdStem);
            return new Binding
            {
                SchemaId = schemaIdStem + "-" + Version,
                IObjectFilter = ObjectFilter.IObjectFilter,
            };
        }

        [JsonProperty("objectFilter")]
        internal ObjectFilter ObjectFilter { get; init; } = new();

        [JsonProperty("version")]
        internal string Version { get; init; } = "1.0.0";
    }
}
