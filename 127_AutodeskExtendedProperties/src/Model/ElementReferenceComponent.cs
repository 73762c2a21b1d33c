/*
 * Reads a reference component and exposes the concrete reference resolved from its "reference"
 * object; when that object is absent the result is an UnsupportedElementReference.
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class ElementReferenceComponent
    {
        [JsonProperty("schemaId")]
        public string SchemaId { get; init; } = string.Empty;

        [JsonProperty("reference")]
        internal ElementReference ElementReferenceImpl { get; init; } = new();

        public IElementReference ElementReference => ElementReferenceImpl.IElementReference;    
    }
}
