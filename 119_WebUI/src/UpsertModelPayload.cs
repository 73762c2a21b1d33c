using System.Collections.Generic;
using System.Text.Json.Serialization;
#pragma warning disable CS8618 // Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.

/// <summary>
/// Represents model representation entity for host use.
/// </summary>
public sealed class UpsertRepresentationData
{
    [JsonPropertyName("type")]
    public string Type { get; set; }

    [JsonPropertyName("binary")]
    public string Binary { get; set; }
}

/// <summary>
/// Host-facing model payload for upsert operations.
/// </summary>
public sealed class UpsertModelPayload
{
    [JsonPropertyName("sourceReference")]
    public string SourceReference { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("representations")]
    public List<UpsertRepresentationData> Representations { get; set; }
}
