using System.Diagnostics.CodeAnalysis;
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.Storage;

/// <summary>A result's geometry, as the JSON of its GeometryData list.</summary>
public class GeometryItem
{
    public int Id { get; set; }
    public string Data { get; set; } = string.Empty;

    public int ResultId { get; set; }
    public ResultItem? Result { get; set; }

    public bool TryGetGeometryList([NotNullWhen(true)] out List<GeometryData>? geometry) => Json.TryInto(Data, out geometry);
}
