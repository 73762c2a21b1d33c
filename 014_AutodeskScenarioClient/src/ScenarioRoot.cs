using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

/// <summary>
/// The "scenario" section of a scenario describe response.
/// </summary>
public class ScenarioRoot
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("revision")]
    public string Revision { get; set; }

    [JsonPropertyName("fileUrn")]
    public string FileUrn { get; set; }

    [JsonPropertyName("id")]
    public string Id { get; set; }
}
