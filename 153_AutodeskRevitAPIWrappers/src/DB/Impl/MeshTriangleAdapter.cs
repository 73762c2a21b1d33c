/*
 * Wraps a Revit MeshTriangle, passing the position to Revit and returning its unsigned index.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class MeshTriangleAdapter(MeshTriangle instance) : RevitAdapter<MeshTriangle>(instance), IMeshTriangle
{
    public uint get_Index(int idx) => Instance.get_Index(idx);
}
