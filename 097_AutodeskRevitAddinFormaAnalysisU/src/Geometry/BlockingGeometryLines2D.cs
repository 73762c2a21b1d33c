/*
 * Turns a binary glTF payload into 2D line segments and answers ray queries against them.
 * FromBlockingGlb reads each primitive's positions and indices through ReadAccessor, maps the
 * points through the optional transform and keeps every triangle edge in X and Y.
 * TryFindBlockingFaceAhead then returns the nearest of those segments that a ray crosses.
 */
using System.Buffers.Binary;
using System.Text.Json;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// The outlines in plan of the blocking geometry sent to the browser: the edges of its triangles, moved into
/// host coordinates and flattened. Used to stretch a result mesh's boundary up to the faces that block it.
/// </summary>
public sealed class BlockingGeometryLines2D
{
    /// <summary>
    /// Edges shared by neighbouring triangles are stored once per triangle, so duplicates are
    /// normal.
    /// </summary>
    private readonly List<(double X1, double Y1, double X2, double Y2)> _segments;

    private BlockingGeometryLines2D(List<(double, double, double, double)> segments)
    {
        _segments = segments;
    }

    public int Count => _segments.Count;

    /// <summary>
    /// Reads the triangles of every mesh primitive of a binary glTF and keeps their edges in plan.
    /// An empty or unreadable payload gives no lines.
    /// </summary>
    public static BlockingGeometryLines2D FromBlockingGlb(byte[] glb, Transform formaToRevit)
    {
        var segments = new List<(double, double, double, double)>();
        // The payload needs the 12-byte file header plus the 8-byte JSON chunk header and the
        // expected leading magic word, and otherwise it yields no lines.
        if (glb == null || glb.Length < 20 || BinaryPrimitives.ReadUInt32LittleEndian(glb) != 0x46546C67)
            return new BlockingGeometryLines2D(segments);

        int jsonLength = (int)BinaryPrimitives.ReadUInt32LittleEndian(glb.AsSpan(12));
        using var json = JsonDocument.Parse(glb.AsMemory(20, jsonLength));
        // The binary chunk's data follows the JSON chunk and its own 8-byte header, so a 100-byte
        // JSON chunk gives binStart 128.
        int binStart = 20 + jsonLength + 8;
        JsonElement root = json.RootElement;
        if (!root.TryGetProperty("meshes", out JsonElement meshes))
            return new BlockingGeometryLines2D(segments);

        foreach (JsonElement mesh in meshes.EnumerateArray())
        {
            foreach (JsonElement primitive in mesh.GetProperty("primitives").EnumerateArray())
            {
                List<XYZ> positions = ReadAccessor(glb, binStart, root, primitive.GetProperty("attributes").GetProperty("POSITION").GetInt32())
                    .Chunk(3).Select(p => formaToRevit == null ? new XYZ(p[0], p[1], p[2]) : formaToRevit.OfPoint(new XYZ(p[0], p[1], p[2]))).ToList();
                // Without an index accessor, every three consecutive vertices form a triangle.
                List<int> indices = primitive.TryGetProperty("indices", out JsonElement indexAccessor)
                    ? ReadAccessor(glb, binStart, root, indexAccessor.GetInt32()).Select(i => (int)i).ToList()
                    : Enumerable.Range(0, positions.Count).ToList();
                // Trailing indices that don't complete a triangle are ignored.
                for (int t = 0; t + 2 < indices.Count; t += 3)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        XYZ a = positions[indices[t + k]], b = positions[indices[t + (k + 1) % 3]];
                        // Edges that shrink to a point in plan, such as a vertical edge, are
                        // dropped.
                        if (Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y) > 1e-9)
                            segments.Add((a.X, a.Y, b.X, b.Y));
                    }
                }
            }
        }
        return new BlockingGeometryLines2D(segments);
    }

    /// <summary>
    /// Finds the nearest outline crossed by the ray from (x, y) along the unit direction within the distance.
    /// </summary>
    public bool TryFindBlockingFaceAhead(double x, double y, double dx, double dy, double maxDistance, out double distance)
    {
        distance = double.MaxValue;
        foreach (var (x1, y1, x2, y2) in _segments)
        {
            double ex = x2 - x1, ey = y2 - y1;
            double denominator = dx * ey - dy * ex;
            if (Math.Abs(denominator) < 1e-12)
                continue;
            double wx = x1 - x, wy = y1 - y;
            // The ray P + s·d meets the segment Q + u·e where s and u are cross-product ratios,
            // and s is a distance because the direction is a unit vector.
            double along = (wx * ey - wy * ex) / denominator;
            double onSegment = (wx * dy - wy * dx) / denominator;
            // The segment's ends and the range limits count as hits. For example, from (0,0) along
            // (1,0), the segment (2,-1)-(2,1) gives a denominator of 2, along 2 and onSegment 0.5,
            // so the distance is 2.
            if (along >= 0 && along <= maxDistance && onSegment >= 0 && onSegment <= 1 && along < distance)
                distance = along;
        }
        // When the value is still the sentinel, no segment was crossed, and the out value is set
        // to 0.
        if (distance == double.MaxValue)
        {
            distance = 0;
            return false;
        }
        return true;
    }

    private static IEnumerable<double> ReadAccessor(byte[] glb, int binStart, JsonElement root, int accessorIndex)
    {
        JsonElement accessor = root.GetProperty("accessors")[accessorIndex];
        JsonElement view = root.GetProperty("bufferViews")[accessor.GetProperty("bufferView").GetInt32()];
        // The data starts at the binary chunk plus the view's and the accessor's byte offsets,
        // each 0 when absent.
        int offset = binStart + (view.TryGetProperty("byteOffset", out JsonElement vo) ? vo.GetInt32() : 0)
            + (accessor.TryGetProperty("byteOffset", out JsonElement ao) ? ao.GetInt32() : 0);
        int components = accessor.GetProperty("type").GetString() switch { "VEC3" => 3, "VEC2" => 2, "VEC4" => 4, _ => 1 };
        int count = accessor.GetProperty("count").GetInt32() * components;
        int componentType = accessor.GetProperty("componentType").GetInt32();
        for (int i = 0; i < count; i++)
        {
            // Codes 5126 and 5125 read 4 bytes, 5123 reads 2 bytes, and any other code reads 1
            // byte.
            yield return componentType switch
            {
                5126 => BinaryPrimitives.ReadSingleLittleEndian(glb.AsSpan(offset + i * 4)),
                5125 => BinaryPrimitives.ReadUInt32LittleEndian(glb.AsSpan(offset + i * 4)),
                5123 => BinaryPrimitives.ReadUInt16LittleEndian(glb.AsSpan(offset + i * 2)),
                _ => glb[offset + i],
            };
        }
    }
}
