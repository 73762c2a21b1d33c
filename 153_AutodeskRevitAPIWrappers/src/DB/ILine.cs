namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This class represents an unbounded geometric line that can be used within the document.
///     This is an adapter for <see cref="Autodesk.Revit.DB.Line" />
/// </summary>
public interface ILine : IRevitAdapter
{
    /// <summary>
    ///     CreateBound creates bound line by two endpoints.
    /// </summary>
    /// <param name="endpoint1">The first endpoint.</param>
    /// <param name="endpoint2">The second endpoint.</param>
    ILine CreateBound(IXYZ endpoint1, IXYZ endpoint2);

    /// <summary>
    ///     Get the end point of the line identified by its index.
    /// </summary>
    /// <param name="index">The index of the line endpoint to get</param>
    /// <returns>The end point</returns>
    IXYZ GetEndPoint(int index);
}
