using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

/// <summary>
/// Attributes of an included item (the model version) in a data-management item response.
/// </summary>
public class ScenarioModelIncludedInfoAttributes
{
    [JsonPropertyName("extension")]
    public ScenarioModelIncludedInfoExtension Extension { get; set; }
}
