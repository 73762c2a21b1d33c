namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Mesh" />
/// </summary>
public interface IMesh
{
    /// <summary>
    ///     The number of triangles in the mesh.
    /// </summary>
    int NumTriangles { get; }

    /// <summary>
    ///     The list of mesh vertices.
    /// </summary>
    System.Collections.Generic.IList<IXYZ> Vertices { get; }

    /// <summary>
    ///     Returns the index of a given mesh triangle.
    /// </summary>
    IMeshTriangle get_Triangle(int idx);
}
