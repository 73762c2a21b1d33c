namespace Autodesk.AECDM.ComponentProvider.Abstractions;

/// <summary>
/// A structure to store information about
/// binary blobs that get written to the GLB file.
/// </summary>
public struct BinaryReference
{
    /// <summary>
    /// A structure containing a reference to
    /// the id of a stored binary and its position.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="firstByte"></param>
    /// <param name="lastByte"></param>
    public BinaryReference(string id, uint firstByte, uint lastByte)
    {
        // No check ties the two positions together; a caller can store a LastByte smaller than
        // FirstByte.
        Id = id;
        FirstByte = firstByte;
        // Holds the position of the last byte, so the length is LastByte - FirstByte + 1. For
        // example, 10 and 19 cover 10 bytes.
        LastByte = lastByte;
    }

    /// <summary>
    /// the alphanumeric Id of the data referenced.
    /// </summary>
    public string Id { get; }

    /// <summary>
    /// the first position of the data in the binary store.
    /// </summary>
    public uint FirstByte { get; }

    /// <summary>
    /// the last position of the data in the binary store.
    /// </summary>
    public uint LastByte { get; }
}
