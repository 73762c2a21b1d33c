namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     Buffer used to send index data to the pipeline
/// </summary>
public interface IIndexBuffer : IRevitAdapter
{
    /// <summary>
    ///     Returns if the current index buffer pointer is valid. A valid pointer is required to populate the buffer with your
    ///     index data.
    /// </summary>
    bool IsValid();

    /// <summary>
    ///     Gets a stream to access the line indices of the index buffer.
    /// </summary>
    /// <remarks>Each call will return the same data stream.</remarks>
    IIndexStreamLine GetIndexStreamLine();

    /// <summary>
    ///     Gets a stream to access the triangle indices of the index buffer.
    /// </summary>
    /// <remarks>Each call will return the same data stream.</remarks>
    IIndexStreamTriangle GetIndexStreamTriangle();

    /// <summary>
    ///     Map the buffer so its contents can be viewed and populated with your index data.
    /// </summary>
    void Map(int sizeInShortInts);

    /// <summary>
    ///     Apply the data changes to the buffer. Calling this method will commit any changes made to the mapped buffer.
    /// </summary>
    void Unmap();
}
