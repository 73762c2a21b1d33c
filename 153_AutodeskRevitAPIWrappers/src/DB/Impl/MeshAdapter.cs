/*
 * Wraps a Revit Mesh, exposing its triangle count, its vertices as wrapped points and single
 * triangles by index.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.Extensions;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class MeshAdapter(Mesh instance) : RevitAdapter<Mesh>(instance), IMesh
{
    public int NumTriangles => Instance.NumTriangles;

    /// <summary>
    /// Every read builds a new list that wraps each vertex. Cast is needed so the list's element
    /// type is IXYZ.
    /// </summary>
    public IList<IXYZ> Vertices => Instance.Vertices.Select(x => new XYZAdapter(x)).Cast<IXYZ>().ToList();

    public IMeshTriangle get_Triangle(int idx) => new MeshTriangleAdapter(Instance.get_Triangle(idx));
}
