using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

/// <summary>
/// The extension block of an included item; its data names the cloud model's project and model.
/// </summary>
public class ScenarioModelIncludedInfoExtension
{
    [JsonPropertyName("data")]
    public ScenarioModelIncludedInfoExtensionData Data { get; set; }
}
