namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     This interface is an expanded set of the index structures in the buffers.
/// </summary>
public interface IIndexTriangleStatic
{
    /// <summary>
    ///     Return the size in ShortInts (2 bytes) of this struct for memory allocation purpose.
    /// </summary>
    int GetSizeInShortInts();
}
