/*
 * Declares System.Text.Json shapes for a model-info response: a top-level "data" object that
 * carries an id, and an "included" list whose entries hold attributes. The extension-data class
 * holds a model version, project and model GUIDs, and a source file name. A missing modelVersion
 * deserializes as 0, and the nullable strings stay null.
 */
using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

public class ScenarioModelData
{
    [JsonPropertyName("id")]
    public string Id { get; set; }
}

public class ScenarioModelIncludedInfo
{
    [JsonPropertyName("attributes")]
    public ScenarioModelIncludedInfoAttributes Attributes { get; set; }
}

public class ScenarioModelIncludedInfoExtensionData
{
    [JsonPropertyName("modelVersion")]
    public int ModelVersion { get; set; }

    [JsonPropertyName("projectGuid")]
    public string? ProjectGuid { get; set; }

    [JsonPropertyName("modelGuid")]
    public string? ModelGuid { get; set; }

    [JsonPropertyName("sourceFileName")]
    public string? SourceFileName { get; set; }

}


public class ScenarioModelForgeDMSchema
{
    [JsonPropertyName("data")]
    public ScenarioModelData Data { get; set; }

    [JsonPropertyName("included")]
    public IList<ScenarioModelIncludedInfo> Included { get; set; }
}
