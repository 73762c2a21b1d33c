/*
 * JSON shapes that name a stored item by hub, project, file lineage, file version and parent
 * folder. ScenarioReferenceData adds a scenario id and ModelReferenceData an element id, all plain
 * strings under explicit camelCase names.
 */
using System.Text.Json.Serialization;
#pragma warning disable CS8618 // Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.

/// <summary>
/// No property has a default, so any field absent from the JSON stays null.
/// </summary>
internal class ReferenceDataBase
{
    [JsonPropertyName("hubId")]
    public string HubId { get; set; }

    [JsonPropertyName("projectId")]
    public string ProjectId { get; set; }

    [JsonPropertyName("fileLineageUrn")]
    public string FileLineageUrn { get; set; }

    [JsonPropertyName("fileVersionUrn")]
    public string FileVersionUrn { get; set; }

    [JsonPropertyName("parentFolderUrn")]
    public string ParentFolderUrn { get; set; }
}

internal sealed class ScenarioReferenceData : ReferenceDataBase
{
    [JsonPropertyName("scenarioId")]
    public string ScenarioId { get; set; }
}

internal sealed class ModelReferenceData : ReferenceDataBase
{
    [JsonPropertyName("elementId")]
    public string ElementId { get; set; }
}
