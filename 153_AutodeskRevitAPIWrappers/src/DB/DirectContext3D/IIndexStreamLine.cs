namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     A line index stream type for accessing the contents of the index buffer as lines
/// </summary>
public interface IIndexStreamLine
{
    /// <summary>
    ///     Add a line index to the expandable buffer stream.
    /// </summary>
    /// <param name="line">The structure containing the indices of the end points.</param>
    void AddLine(IIndexLine line);
}
