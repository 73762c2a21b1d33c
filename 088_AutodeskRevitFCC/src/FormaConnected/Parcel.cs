/*
 * Defines the JSON shape of a parcel as System.Text.Json maps it. Each property binds to the
 * lower-camel key named in its attribute, and the boundary nests a typed Polyline2D. Polyline2D
 * stores coordinates as one flat list of alternating x and y values, with a flag for whether the
 * path closes.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// A site parcel: its outer boundary and holes (flat x,y lists), as the scenario's parcel representation holds it.
/// </summary>
public class Parcel
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("metadata")]
    public ParcelMetadata Metadata { get; set; }

    [JsonPropertyName("boundary")]
    public ParcelBoundary Boundary { get; set; }

    /// <summary>
    /// Each inner list is one hole, in the same flat x,y layout as the boundary points.
    /// </summary>
    [JsonPropertyName("holes")]
    public List<List<double>> Holes { get; set; }
}

public class ParcelMetadata
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("parcelId")]
    public string ParcelId { get; set; }
}

public class ParcelBoundary
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("polyline")]
    public Polyline2D Polyline { get; set; }
}

public class Polyline2D
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("range")]
    public ParamRange Range { get; set; }

    /// <summary>
    /// Alternating x,y values, so a valid list has even length; for example [0,0, 10,0, 10,5] is
    /// three vertices.
    /// </summary>
    [JsonPropertyName("points")]
    public List<double> Points { get; set; }

    [JsonPropertyName("closed")]
    public bool Closed { get; set; }
}

/// <summary>
/// The parameter range of a polyline.
/// </summary>
public class ParamRange
{
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("min")]
    public double Min { get; set; }

    [JsonPropertyName("max")]
    public double Max { get; set; }
}
