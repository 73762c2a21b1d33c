namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     A triangle index stream type for accessing the contents of the index buffer as triangles
/// </summary>
public interface IIndexStreamTriangle
{
    /// <summary>
    ///     Add a triangle index to the expandable buffer stream.
    /// </summary>
    /// <param name="triangle">The structure containing the indices of the three vertices of the triangle.</param>
    void AddTriangle(IIndexTriangle triangle);
}
