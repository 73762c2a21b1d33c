using System.Text.Json.Serialization;

namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// Road identifying metadata; names follow the JSON keys.
/// </summary>
public class RoadMetadata
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("roadId")]
    public string RoadId { get; set; }
}

/// <summary>
/// Road centre path as a 2D polyline.
/// </summary>
public class RoadPath
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("polyline")]
    public Polyline2D Polyline { get; set; }
}
