/*
 * Turns Revit meshes, abstraction meshes and cached GLB triangles into welded triangle chunks in
 * Forma coordinates. It also turns sample points with their normals into a packed set. Both
 * results are flat binary blocks that are sized first and then written at a caller-supplied
 * address. Each Chunk overload feeds triangles into a private welder, which dedupes vertices by
 * exact transformed coordinate and appends indices. Finish then copies out the arrays and hashes
 * them into a content signature. WriteTo writes exactly ByteLength bytes, so the destination must
 * be at least that large.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// One analysis surface, welded and packed for a shared-memory handoff.
/// Layout: int32 vertexCount, int32 indexCount, float32[vertexCount * 3] positions, int32[indexCount] indices.
/// </summary>
internal sealed class SceneChunk
{
  internal string Name { get; init; }

  /// <summary>
  /// Positions holds x, y and z for each vertex, so 9 floats give 3 vertices.
  /// </summary>
  internal int VertexCount => Positions.Length / 3;

  /// <summary>
  /// A chunk is empty when it has fewer indices than one triangle needs (3) or fewer coordinates
  /// than one triangle needs (9 floats); the Empty chunk meets both conditions.
  /// </summary>
  internal bool IsEmpty => Indices.Length < 3 || Positions.Length < 9;

  internal float[] Positions { get; init; }

  internal int[] Indices { get; init; }

  /// <summary>Content identity for change substitution: the vertex count alone does not see a moved building.</summary>
  internal string Signature { get; init; }

  /// <summary>
  /// The header is two int32 counts (8 bytes), followed by 4 bytes per float and 4 per index; one
  /// triangle with 3 unique vertices takes 8 + 9*4 + 3*4 = 56 bytes.
  /// </summary>
  internal int ByteLength => 8 + Positions.Length * sizeof(float) + Indices.Length * sizeof(int);

  internal void WriteTo(nint destination)
  {
    // The counts sit at offsets 0 and 4, positions start at 8, and indices follow directly after
    // the positions; in the 56-byte example, indices begin at byte 44.
    Marshal.WriteInt32(destination, 0, VertexCount);
    Marshal.WriteInt32(destination, 4, Indices.Length);
    Marshal.Copy(Positions, 0, destination + 8, Positions.Length);
    Marshal.Copy(Indices, 0, destination + 8 + Positions.Length * sizeof(float), Indices.Length);
  }
}

internal sealed class SamplePointSet
{
  /// <summary>Targeted points in Forma native coordinates.</summary>
  internal float[] Positions { get; init; }

  internal float[] Normals { get; init; }

  internal int Count => Positions.Length / 3;

  /// <summary>
  /// A 4-byte count is followed by both float arrays; two points take 4 + 12*4 = 52 bytes, and
  /// their normals start at byte 4 + 6*4 = 28.
  /// </summary>
  internal int ByteLength => 4 + (Positions.Length + Normals.Length) * sizeof(float);

  /// <summary>Layout: int32 count, float32[count * 3] positions, float32[count * 3] unit normals.</summary>
  internal void WriteTo(nint destination)
  {
    Marshal.WriteInt32(destination, 0, Count);
    Marshal.Copy(Positions, 0, destination + 4, Positions.Length);
    Marshal.Copy(Normals, 0, destination + 4 + Positions.Length * sizeof(float), Normals.Length);
  }
}

internal static class AnalysisChunkPacker
{
  // Normalizing a vector shorter than this only amplifies noise; such a normal carries no direction.
  private const double DegenerateNormalTolerance = 1e-12;

  /// <summary>
  /// Welds triangles by exact coordinate.
  /// </summary>
  internal static SceneChunk Chunk(string name, IList<Mesh> meshes, Transform revitToForma)
  {
    // Passing null for the cached GLBs makes the merging overload weld only the live meshes.
    return Chunk(name, meshes, null, revitToForma);
  }

  /// <summary>A chunk merging live Revit triangles with triangles decoded from cached GLB bytes.
  /// Live geometry is gathered first and welded across both sources.</summary>
  internal static SceneChunk Chunk(string name, IList<Mesh> meshes,
    List<(byte[] Data, Transform RevitToForma)>? cachedGlbs, Transform revitToForma)
  {
    // When both sources are null or empty, the result is the shared empty chunk rather than a
    // welded one, so its signature is the literal "empty".
    var hasMeshes = meshes is not null && meshes.Count > 0;
    var hasCached = cachedGlbs is not null && cachedGlbs.Count > 0;
    if (!hasMeshes && !hasCached)
    {
      return Empty(name);
    }

    var welder = new ChunkWelder();
    using (DaylightPerf.Span($"build.chunk[{name}].weld"))
    {
      if (hasMeshes)
      {
        foreach (var mesh in meshes)
        {
          if (mesh == null)
          {
            continue;
          }

          // Each vertex is moved into Forma coordinates before welding, so the welder compares
          // transformed positions.
          for (int t = 0, n = mesh.NumTriangles; t < n; t++)
          {
            var tri = mesh.get_Triangle(t);
            welder.AddTriangle(
              revitToForma.OfPoint(tri.get_Vertex(0)),
              revitToForma.OfPoint(tri.get_Vertex(1)),
              revitToForma.OfPoint(tri.get_Vertex(2)));
          }
        }
      }

      if (hasCached)
      {
        // Cached triangles enter the same welder after the live ones, so a cached vertex at
        // exactly a live vertex's coordinate reuses the live index.
        WeldCachedGlbs(welder, cachedGlbs, revitToForma);
      }
    }

    return Finish(name, welder);
  }

  private static void WeldCachedGlbs(ChunkWelder welder,
    List<(byte[] Data, Transform RevitToForma)> cachedGlbs, Transform revitToForma)
  {
    foreach (var entry in cachedGlbs)
    {
      var glbBytes = entry.Data;
      var surfaceTransform = entry.RevitToForma;
      // An empty or unparsable entry is skipped on its own, and the remaining entries are still
      // welded.
      if (glbBytes is null || glbBytes.Length == 0)
      {
        continue;
      }

      var reader = new Reader();
      if (!reader.ParseGLB(glbBytes, false))
      {
        continue;
      }

      // The composition applies the entry's own transform to each point first, then the chunk's
      // revitToForma.
      var surfaceToForma = revitToForma * surfaceTransform;
      foreach (var mesh in reader.GetMeshes(false))
      {
        if (mesh.Points is null || mesh.Triangles is null)
        {
          continue;
        }

        // Triangles are read as index triples; a trailing partial triple is ignored, and a triple
        // that points past the point list is dropped without touching the welder.
        for (var i = 0; i + 2 < mesh.Triangles.Count; i += 3)
        {
          var a = (int)mesh.Triangles[i];
          var b = (int)mesh.Triangles[i + 1];
          var c = (int)mesh.Triangles[i + 2];
          if (a >= mesh.Points.Count || b >= mesh.Points.Count || c >= mesh.Points.Count)
          {
            continue;
          }

          welder.AddTriangle(
            surfaceToForma.OfPoint(mesh.Points[a]),
            surfaceToForma.OfPoint(mesh.Points[b]),
            surfaceToForma.OfPoint(mesh.Points[c]));
        }
      }
    }
  }

  /// <summary>Welds another mesh source into the chunk builder.</summary>
  internal static SceneChunk Chunk(string name, IList<IMesh>? meshes, Transform revitToForma)
  {
    return Chunk(name, meshes, null, revitToForma);
  }

  /// <summary>Abstraction-level twin of the Revit-mesh overload,
  /// for callers that hold abstraction meshes rather than Revit ones.</summary>
  internal static SceneChunk Chunk(string name, IList<IMesh>? meshes,
    List<(byte[] Data, Transform RevitToForma)>? cachedGlbs, Transform revitToForma)
  {
    // This follows the same flow as the Revit-mesh overload; only the vertex source differs, since
    // each abstraction vertex is copied into an XYZ before it is transformed.
    var hasMeshes = meshes is not null && meshes.Count > 0;
    var hasCached = cachedGlbs is not null && cachedGlbs.Count > 0;
    if (!hasMeshes && !hasCached)
    {
      return Empty(name);
    }

    var welder = new ChunkWelder();
    using (DaylightPerf.Span($"build.chunk[{name}].weld"))
    {
      if (hasMeshes)
      {
        foreach (var mesh in meshes)
        {
          if (mesh == null)
          {
            continue;
          }

          for (int t = 0, n = mesh.NumTriangles; t < n; t++)
          {
            var verts = mesh.GetTriangleVertices(t);
            welder.AddTriangle(
              revitToForma.OfPoint(new XYZ(verts[0].X, verts[0].Y, verts[0].Z)),
              revitToForma.OfPoint(new XYZ(verts[1].X, verts[1].Y, verts[1].Z)),
              revitToForma.OfPoint(new XYZ(verts[2].X, verts[2].Y, verts[2].Z)));
          }
        }
      }

      if (hasCached)
      {
        WeldCachedGlbs(welder, cachedGlbs, revitToForma);
      }
    }

    return Finish(name, welder);
  }

  // Shared tail: takes the welded arrays and computes the chunk's content signature.
  private static SceneChunk Finish(string name, ChunkWelder welder)
  {
    // The arrays are copied out of the welder's lists, so the chunk does not share storage with
    // the welder.
    var positions = welder.Positions();
    var indices = welder.Indices();
    string signature;
    using (DaylightPerf.Span($"build.chunk[{name}].signature"))
    {
      signature = Signature(positions, indices);
    }

    return new()
    {
      Name = name,
      Positions = positions,
      Indices = indices,
      Signature = signature,
    };
  }

  /// <summary>
  /// Packs sample points and their normals in Forma coordinates; each normal is transformed and normalized,
  /// and a degenerate normal falls back to +Z.
  /// </summary>
  internal static SamplePointSet Points(IList<XYZ> points, IList<XYZ> normals, Transform revitToForma)
  {
    // Null lists, zero points or a count mismatch return null rather than an empty set, so callers
    // must check the result for null.
    if (points is null || normals is null || points.Count == 0 || points.Count != normals.Count)
    {
      return null;
    }
    using (DaylightPerf.Span($"build.points.pack"))
    {

      var positions = new float[points.Count * 3];
      var packed = new float[points.Count * 3];
      for (int i = 0; i < points.Count; i++)
      {
        var point = revitToForma.OfPoint(points[i]);
        int j = i * 3;
        positions[j] = (float)point.X; positions[j + 1] = (float)point.Y; positions[j + 2] = (float)point.Z;

        // OfVector ignores translation, so only rotation and scale reach the normal. Dividing by
        // the length then undoes scale: (0,0,2) becomes (0,0,1), and a near-zero vector becomes
        // +Z.
        var normal = revitToForma.OfVector(normals[i]);
        var length = normal.GetLength();
        if (length > DegenerateNormalTolerance)
        {
          normal /= length;
        }
        else
        {
          normal = XYZ.BasisZ;
        }
        packed[j] = (float)normal.X; packed[j + 1] = (float)normal.Y; packed[j + 2] = (float)normal.Z;
      }
      return new SamplePointSet { Positions = positions, Normals = packed };
    }
  }

  /// <summary>
  /// The signature "empty" cannot equal a computed signature, because a computed one is always 16
  /// hex digits.
  /// </summary>
  private static SceneChunk Empty(string name) => new()
  {
    Name = name,
    Positions = Array.Empty<float>(),
    Indices = Array.Empty<int>(),
    Signature = "empty",
  };

  // Exact IEEE bits, not formatted numbers: float.ToString is culture-dependent.
  private static string Signature(float[] positions, int[] indices)
  {
    // This is a byte-wise FNV-1a-style hash from a fixed seed. The two array lengths go in first,
    // so moving values between the positions and indices arrays still changes the hash.
    var hash = 0xcbf29ce484222325ul;
    hash = Mix(hash, (uint)positions.Length);
    hash = Mix(hash, (uint)indices.Length);
    foreach (var v in positions)
    {
      // The raw float bits are hashed, so 0.0 and -0.0 give different signatures even though they
      // compare equal.
      hash = Mix(hash, (uint)BitConverter.SingleToInt32Bits(v));
    }

    foreach (var i in indices)
    {
      hash = Mix(hash, (uint)i);
    }

    return hash.ToString("x16");
  }

  /// <summary>
  /// Feeds the word's four bytes, lowest byte first: each byte is xored into the hash, which is
  /// then multiplied by a fixed 64-bit constant.
  /// </summary>
  private static ulong Mix(ulong hash, uint word)
  {
    for (var shift = 0; shift < 32; shift += 8)
    {
      hash ^= (byte)(word >> shift);
      hash *= 0x100000001b3ul;
    }

    return hash;
  }

  /// <summary>
  /// Gives each distinct exact (x,y,z) the next index in first-seen order. For example, triangles
  /// (A,B,C) then (C,B,D) give positions A,B,C,D and indices 0,1,2,2,1,3.
  /// </summary>
  private sealed class ChunkWelder
  {
    private readonly Dictionary<(double, double, double), int> welded = new();
    private readonly List<float> positions = new();
    private readonly List<int> indices = new();

    private int IndexOf(XYZ point)
    {
      // The key keeps the double values while storage is float, so two points that round to the
      // same float still get separate indices.
      var key = (point.X, point.Y, point.Z);
      if (welded.TryGetValue(key, out var existing))
      {
        return existing;
      }

      // The next index equals the number of vertices stored so far, because every stored vertex
      // adds exactly three floats.
      var index = positions.Count / 3;
      positions.Add((float)point.X);
      positions.Add((float)point.Y);
      positions.Add((float)point.Z);
      welded[key] = index;
      return index;
    }

    internal void AddTriangle(XYZ a, XYZ b, XYZ c)
    {
      indices.Add(IndexOf(a));
      indices.Add(IndexOf(b));
      indices.Add(IndexOf(c));
    }

    internal float[] Positions() => positions.ToArray();

    internal int[] Indices() => indices.ToArray();
  }
}
