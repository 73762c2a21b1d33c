using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

/// <summary>
/// A scenario that references an RCM file.
/// </summary>
public class ScenarioReference
{
    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonPropertyName("fileUrn")]
    public string ScenarioFileUrn { get; set; }

    [JsonPropertyName("elementGroupId")]
    public string ElementGroupId { get; set; }
}
