namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.MeshTriangle" />
/// </summary>
public interface IMeshTriangle
{
    /// <summary>
    ///     Returns the index of the mesh triangle.
    /// </summary>
    /// <param name="idx"> Index of one of the three mesh triangle vertices (0 - 2). </param>
    uint get_Index(int idx);
}
