/*
 * Triangulated mesh contract: triangle count, per-triangle vertex lookup, normals and vertex list,
 * plus Transformed, which yields a mesh under a given transform.
 */
using Autodesk.FCC.Abstractions;
using System.Collections.Generic;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions
{
    /// <summary>
    /// Represents a triangulated mesh.
    /// </summary>
    internal interface IMesh
    {
        int NumTriangles { get; }

        IList<IXYZ> GetNormals();

        IMesh Transformed(ITransform transform);

        IList<IXYZ> GetTriangleVertices(int triangleIndex);

        IList<IXYZ> Vertices { get; }
    }
}
