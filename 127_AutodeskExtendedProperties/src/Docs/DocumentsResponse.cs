/*
 * Wraps the JSON "results" array; when the key is absent the list stays empty rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.ExtendedProperties.Docs
{
    public sealed class DocumentsResponse
    {
        [JsonProperty("results")]
        public List<DocumentsResult> Results { get; init; } = new();
    }
}
