/*
 * Turns meshes, scene chunks and point sets into flat triangle lists and saves each as a .glb file
 * through Glb.FromTriangles. Each public method only builds a lazy sequence of x, y, z floats,
 * three vertices per triangle, and Write checks the debug mode and the folder before it enumerates
 * that sequence. Points become small boxes built by Box.
 */
using System.IO;
using Autodesk.Revit.Addin.FormaAnalysisUI.InterfaceProviders;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// Writes the daylight potential analysis' intermediate meshes and points as binary glTF files
/// (<c>{debugPath}/{debugPrefix}{name}.glb</c>), only while the debug mode "DaylightPotentialDebugGlb" is set.
/// The files hold geometry only: result values and colours are not written.
/// </summary>
internal static class DaylightAnalysisDebugGlb
{
    private const double PointBoxHalfSize = 0.25;

    /// <summary>
    /// The debug mode is checked again on every write, so turning it on or off takes effect from
    /// the next dump.
    /// </summary>
    internal static bool Enabled =>
        Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DaylightPotentialDebugGlb");

    /// <summary>
    /// Index i reads coordinates 3i to 3i+2, so index 2 reads entries 6, 7 and 8, and shared
    /// vertices are repeated once per corner.
    /// </summary>
    internal static void DumpMesh(string debugPath, string debugPrefix, string name, IList<double> coordinates, IList<uint> indices) =>
        Write(debugPath, debugPrefix, name, indices.Select(i => (int)i).SelectMany(i => new[] { (float)coordinates[3 * i], (float)coordinates[3 * i + 1], (float)coordinates[3 * i + 2] }));

    internal static void DumpChunk(string debugPath, string debugPrefix, SceneChunk chunk)
    {
        if (chunk == null || chunk.IsEmpty)
            return;
        Write(debugPath, debugPrefix, chunk.Name, chunk.Indices.SelectMany(i => new[] { chunk.Positions[3 * i], chunk.Positions[3 * i + 1], chunk.Positions[3 * i + 2] }));
    }

    internal static void DumpPointBoxes(string debugPath, string debugPrefix, string name, IList<XYZ> points) =>
        Write(debugPath, debugPrefix, name, points.SelectMany(Box));

    internal static void DumpColoredMesh(string debugPath, string debugPrefix, string name, IList<XYZ> points, IList<int> triangles,
        IList<double> values, Utils.ColorData colors) =>
        Write(debugPath, debugPrefix, name, triangles.SelectMany(i => new[] { (float)points[i].X, (float)points[i].Y, (float)points[i].Z }));

    internal static void DumpColoredPointBoxes(string debugPath, string debugPrefix, string name, IList<XYZ> points,
        IList<double> values, Utils.ColorData colors) =>
        DumpPointBoxes(debugPath, debugPrefix, name, points);

    private static void Write(string debugPath, string debugPrefix, string name, IEnumerable<float> triangles)
    {
        // Write returns before the sequence is enumerated, so none of the lookups run while the
        // mode is off or no folder is given.
        if (!Enabled || string.IsNullOrEmpty(debugPath))
            return;
        Directory.CreateDirectory(debugPath);
        File.WriteAllBytes(Path.Combine(debugPath, $"{debugPrefix}{name}.glb"), Glb.FromTriangles([triangles.ToArray()]));
    }

    // The twelve triangles of a small axis-aligned box around the point.
    private static IEnumerable<float> Box(XYZ p)
    {
        float[] x = [(float)(p.X - PointBoxHalfSize), (float)(p.X + PointBoxHalfSize)];
        float[] y = [(float)(p.Y - PointBoxHalfSize), (float)(p.Y + PointBoxHalfSize)];
        float[] z = [(float)(p.Z - PointBoxHalfSize), (float)(p.Z + PointBoxHalfSize)];
        // Bit 0 of a corner picks low or high x, bit 1 picks y and bit 2 picks z, so corner 5 is
        // high x, low y and high z.
        int[][] faces = [[0, 1, 3, 2], [4, 6, 7, 5], [0, 4, 5, 1], [2, 3, 7, 6], [0, 2, 6, 4], [1, 5, 7, 3]];
        foreach (int[] f in faces)
        {
            // Each quad is split into (f0, f1, f2) and (f0, f2, f3), giving 108 floats per point.
            foreach (int corner in new[] { f[0], f[1], f[2], f[0], f[2], f[3] })
            {
                yield return x[corner & 1];
                yield return y[(corner >> 1) & 1];
                yield return z[(corner >> 2) & 1];
            }
        }
    }
}
