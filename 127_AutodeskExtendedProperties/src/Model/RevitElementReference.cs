/*
 * Reference to a Revit element, with an optional link instance id.
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class RevitElementReference : IElementReference
    {
        internal static readonly string SchemaIdStem = "autodesk.aec.revit_elementId-1.";

        public sealed override string SchemaId {
            get => SchemaIdStem + "0.0";
            init => base.SchemaId = value;
        }

        [JsonProperty("revitElementId")]
        public string ElementId { get; init; } = "-1";

        [JsonProperty("revitLinkInstanceId")]
        public string LinkInstanceId { get; init; } = "-1";
    }
}
