/*
 * Defines the JSON shape of a road as System.Text.Json reads it. Its metadata carries the road id,
 * and its path's Polyline2D holds the centerline as flat alternating x,y values.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// A road: its centerline path, as the scenario's road representation holds it.
/// </summary>
public class Road
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("metadata")]
    public RoadMetadata Metadata { get; set; }

    [JsonPropertyName("path")]
    public RoadPath Path { get; set; }
}

public class RoadMetadata
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("roadId")]
    public string RoadId { get; set; }
}

public class RoadPath
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("polyline")]
    public Polyline2D Polyline { get; set; }
}
