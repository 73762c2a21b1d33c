namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     This object describes the format of the vertex data to be sent to DirectContext3D framework for drawing. Use the
///     VertexFormatBits enum to set the vertex type.
/// </summary>
public interface IVertexFormat : IRevitAdapter
{
    /// <summary>
    ///     Whether current object has valid data.
    /// </summary>
    bool IsValid();
}
