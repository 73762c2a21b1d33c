/*
 * Request body that Newtonsoft.Json serializes as an object with one "urns" array of lineage URNs.
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Server;

internal sealed class LineageRequest
{
    [JsonProperty("urns")]
    public List<string> LineageURNs { get; } = new();
}
