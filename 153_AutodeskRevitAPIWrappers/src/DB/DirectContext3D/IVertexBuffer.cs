namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     Buffer used to send vertex position data to the pipeline.
/// </summary>
public interface IVertexBuffer : System.IDisposable, IRevitAdapter
{
    /// <summary>
    ///     Returns the vertex stream to access the vertex position of this buffer.
    /// </summary>
    /// <remarks>Each call will return the same data stream.</remarks>
    IVertexStreamPosition GetVertexStreamPosition();

    /// <summary>
    ///     Returns the vertex stream to access the vertex position and color of this buffer.
    /// </summary>
    /// <remarks>Each call will return the same data stream.</remarks>
    IVertexStreamPositionColored GetVertexStreamPositionColored();

    /// <summary>
    ///     Returns the vertex stream to access the vertex position, normal and color of this buffer.
    /// </summary>
    /// <remarks>Each call will return the same data stream.</remarks>
    IVertexStreamPositionNormalColored GetVertexStreamPositionNormalColored();

    /// <summary>
    ///     Returns if the current vertex buffer pointer is valid. A valid pointer is required to populate the buffer with your
    ///     vertex data.
    /// </summary>
    bool IsValid();

    /// <summary>
    ///     Map the vertex buffer so its contents can be viewed and populated with your vertex data.
    /// </summary>
    void Map(int sizeInFloats);

    /// <summary>
    ///     Apply the data changes to the vertex buffer. Calling this method will commit any changes made to the mapped buffer.
    /// </summary>
    void Unmap();
}
