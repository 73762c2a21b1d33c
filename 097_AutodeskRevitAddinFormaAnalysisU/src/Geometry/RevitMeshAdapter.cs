/*
 * Wraps a native mesh so the shared mesh code can read its triangles, vertices and normals and
 * transform it; each read builds new adapter objects.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// A host mesh seen through the mesh abstraction.
/// </summary>
internal sealed class RevitMeshAdapter(Mesh mesh) : IMesh
{
    public Mesh NativeMesh { get; } = mesh;

    public int NumTriangles => NativeMesh.NumTriangles;

    public IList<IXYZ> Vertices => [.. NativeMesh.Vertices.Select(v => (IXYZ)new XYZAdapter(v))];

    public IList<IXYZ> GetNormals() => [.. NativeMesh.GetNormals().Select(n => (IXYZ)new XYZAdapter(n))];

    /// <summary>
    /// Only a TransformAdapter is applied; any other transform returns this same adapter unchanged.
    /// </summary>
    public IMesh Transformed(ITransform transform) =>
        transform is TransformAdapter adapter ? new RevitMeshAdapter(NativeMesh.get_Transformed(adapter.NativeTransform)) : this;

    public IList<IXYZ> GetTriangleVertices(int triangleIndex)
    {
        // Corners come in the triangle's own order; the GLB builder reorders them to flip winding.
        MeshTriangle triangle = NativeMesh.get_Triangle(triangleIndex);
        return [new XYZAdapter(triangle.get_Vertex(0)), new XYZAdapter(triangle.get_Vertex(1)), new XYZAdapter(triangle.get_Vertex(2))];
    }
}
