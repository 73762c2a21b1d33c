using System.IO;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.InterfaceProviders;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaAnalysis;

namespace Autodesk.Revit.Addin.FormaAnalysisUI;

/// <summary>
/// Builds the binary glTF payloads the analysis pages receive: the live host meshes, turned to true north and
/// in metres, merged with the scenario geometry the analysis collector has cached for the document.
/// </summary>
internal static class GlbFormat
{
    private const double FeetToMeters = 0.3048;

    /// <summary>The collector's cached GLBs of a representation type, each with the transform to apply to it.</summary>
    internal static List<(byte[] Glb, Transform Transform)> GetCachedGLBData(Document document, RepresentationType type)
    {
        var collector = document?.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
        if (collector == null)
            return [];
        Dictionary<string, byte[]> glbs = collector.GetGLBs(document, type).GetAwaiter().GetResult();
        return [.. glbs.Values.Where(glb => glb != null).Select(glb => (glb, Transform.Identity))];
    }

    /// <summary>
    /// One GLB of the meshes' triangles (rotated by the project-to-true-north angle, in metres; winding reversed
    /// when asked) followed by the cached GLBs' triangles. With a folder given, the payload is also recorded there
    /// as <c>{name}_{tag}.glb</c>.
    /// </summary>
    internal static byte[] BuildGlbFromMesh(IList<IMesh> meshes, double projectToNorthAngle, IList<(byte[] Glb, Transform Transform)> cached,
        string tag, bool reversed, string name, string folder)
    {
        var triangles = new List<float>();
        double cos = Math.Cos(projectToNorthAngle), sin = Math.Sin(projectToNorthAngle);
        foreach (IMesh mesh in meshes ?? [])
        {
            for (int t = 0; t < mesh.NumTriangles; t++)
            {
                var corners = mesh.GetTriangleVertices(t);
                foreach (int k in reversed ? new[] { 0, 2, 1 } : new[] { 0, 1, 2 })
                {
                    var p = corners[k];
                    triangles.Add((float)((p.X * cos - p.Y * sin) * FeetToMeters));
                    triangles.Add((float)((p.X * sin + p.Y * cos) * FeetToMeters));
                    triangles.Add((float)(p.Z * FeetToMeters));
                }
            }
        }
        foreach (var (glb, transform) in cached ?? [])
        {
            List<float> cachedTriangles = Glb.ReadTriangles(glb);
            for (int i = 0; i + 2 < cachedTriangles.Count; i += 3)
            {
                XYZ p = new XYZ(cachedTriangles[i], cachedTriangles[i + 1], cachedTriangles[i + 2]);
                if (transform != null)
                    p = transform.OfPoint(p);
                triangles.AddRange([(float)p.X, (float)p.Y, (float)p.Z]);
            }
        }

        byte[] payload = Glb.FromTriangles([triangles.ToArray()]);
        if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            File.WriteAllBytes(Path.Combine(folder, $"{name}_{tag}.glb"), payload);
        return payload;
    }
}
