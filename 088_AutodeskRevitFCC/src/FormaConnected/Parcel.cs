using System.Text.Json.Serialization;

namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// Parcel identifying metadata; names follow the JSON keys.
/// </summary>
public class ParcelMetadata
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("parcelId")]
    public string ParcelId { get; set; }
}

/// <summary>
/// Parcel outline, given as a 2D polyline.
/// </summary>
public class ParcelBoundary
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("polyline")]
    public Polyline2D Polyline { get; set; }
}

/// <summary>
/// Points is a flat interleaved coordinate list; BuildParcelUVData pairs it up regardless of
/// Closed.
/// </summary>
public class Polyline2D
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("range")]
    public ParamRange Range { get; set; }

    [JsonPropertyName("points")]
    public List<double> Points { get; set; }

    [JsonPropertyName("closed")]
    public bool Closed { get; set; }
}
