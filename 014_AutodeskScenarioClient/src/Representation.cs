using System.Numerics;
using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

/// <summary>
/// One representation of a scenario model (e.g. a terrain mesh split into tiles).
/// </summary>
public class Representation
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonPropertyName("location")]
    public string Location { get; set; }

    [JsonPropertyName("url")]
    public string Url { get; set; }

    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonIgnore]
    public Vector3 GridOffset { get; set; }

    [JsonIgnore]
    public Vector2 GridDimensions { get; set; }

    [JsonPropertyName("tiles")]
    public IList<RepresentationTile> Tiles { get; set; }
}
