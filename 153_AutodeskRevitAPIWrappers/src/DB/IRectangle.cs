namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Intersection.Rectangle" />
/// </summary>
public interface IRectangle : IRevitAdapter
{
    /// <summary>
    ///     The bottom of the rectangle (minimum value on V)
    /// </summary>
    int Bottom { get; }

    /// <summary>
    ///     The left of the rectangle (minimum value on U)
    /// </summary>
    int Left { get; }

    /// <summary>
    ///     The right of the rectangle (maximum value on U)
    /// </summary>
    int Right { get; }

    /// <summary>
    ///     The top of the rectangle (maximum value on V)
    /// </summary>
    int Top { get; }
}
