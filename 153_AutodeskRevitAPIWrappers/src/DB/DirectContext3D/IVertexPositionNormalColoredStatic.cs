namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     Class with vertex positions for use with the IDirectContext3DServer interface, containing normals and colors.
/// </summary>
public interface IVertexPositionNormalColoredStatic
{
    /// <summary>
    ///     Get size in float of vertex data for this structure.
    /// </summary>
    int GetSizeInFloats();
}
