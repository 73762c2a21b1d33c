using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

/// <summary>
/// Attributes of a hub in a data-management hub response.
/// </summary>
public class HubAttributes
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("region")]
    public string Region { get; set; }
}
