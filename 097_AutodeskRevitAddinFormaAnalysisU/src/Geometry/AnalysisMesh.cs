using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// One independently drawable renderer piece. The points are chunk-local, while
/// vertex indices remain mapped back to the source tessellation so measurements
/// can still read values computed from that original vertex layout.
/// </summary>
internal sealed class AnalysisMeshDisplayChunk
{
    internal List<XYZ> Points { get; } = new();
    internal List<int> Triangles { get; } = new();
    /// <summary>
    /// Parallel to Points: entry i is the source tessellation vertex that Points[i] came from.
    /// </summary>
    internal List<int> GlobalVertexIndices { get; } = new();

    /// <summary>
    /// AABB over this chunk's Points, captured by the tessellator at build
    /// time. Surfaced through Forma's OverrideImage so the toolbar's "Fit to
    /// model" action frames geometry-only analyses (Wind Comfort,
    /// Pedestrian-Level Wind) instead of falling back to the building bbox.
    /// Null falls through to the server-side bbox computation.
    /// </summary>
    internal Outline? BoundingBox { get; set; }

    /// <summary>
    /// Picks this chunk's values out of a whole-mesh result list in chunk-local order, so result i
    /// lines up with Points[i]. Each index must be below allValues.Count or the indexer throws.
    /// </summary>
    internal List<double> ValuesFrom(IList<double> allValues)
    {
        // Presized to the index count, since exactly one value is added per chunk vertex.
        var values = new List<double>(GlobalVertexIndices.Count);
        foreach (var index in GlobalVertexIndices)
            values.Add(allValues[index]);
        return values;
    }
}

/// <summary>
/// Revit-space tessellated analysis mesh emitted by GeometryExtractor.ToMesh.
/// Mapping to Forma (tessellation is computed in Revit frame because Forma's
/// OverrideGeometry transform applies to per-point OverrideAnalysisResults
/// coordinates too).
///   Points/DisplayPoints : Revit model coords (face-forward-biased)
///   Normals              : unit Revit-frame normals (rotation by NormalRotation)
///   Triangles            : tri = 3 indices into Points
///   RevitToForma         : rigid Revit→Forma transform (ToMatrix16 handshake)
///   NormalRotation       : the rotation half — apply to normals only for render
/// </summary>
internal sealed class TessellatedAnalysisMesh
{
    internal List<XYZ> Points { get; init; } = new();
    internal List<XYZ> DisplayPoints { get; init; } = new();
    internal List<XYZ> Normals { get; init; } = new();
    internal List<int> Triangles { get; init; } = new();
    internal List<AnalysisMeshDisplayChunk> DisplayChunks { get; init; } = new();
    /// <summary>
    /// Must be set at construction; the default leaves it null and the conversions below would
    /// fail.
    /// </summary>
    internal Transform RevitToForma { get; init; } = null!;
    internal Transform NormalRotation { get; init; } = null!;
    internal int PointCount => Points.Count;
    /// <summary>
    /// Empty by default, which gives no adjacency rather than null.
    /// </summary>
    internal int[][] Neighbors { get; init; } = Array.Empty<int[]>();
    // Coarsest tessellation edge length retained at build time, in meters, for
    // the radius auto-default.
    internal double CoarsestEdgeInMeters { get; init; }
    /// <summary>
    /// Maps each Revit-frame point into the Forma frame and returns a new list in the same order,
    /// so per-vertex results keep their indices.
    /// </summary>
    internal List<XYZ> ToFormaPoints() =>
        Points.Select(p => RevitToForma.OfPoint(p)).ToList();
    internal List<XYZ> ToFormaDisplayPoints() =>
        DisplayPoints.Select(p => RevitToForma.OfPoint(p)).ToList();
}
