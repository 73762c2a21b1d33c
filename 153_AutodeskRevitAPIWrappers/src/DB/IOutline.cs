namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     An outline between a maximum and minimum point.
///     This is an adapter for <see cref="Autodesk.Revit.DB.Outline" />
/// </summary>
public interface IOutline : IRevitAdapter
{
    /// <summary>
    ///     Indicates whether the outline is empty.
    /// </summary>
    bool IsEmpty { get; }

    /// <summary>
    ///     Determines whether the object has a valid value assigned.
    /// </summary>
    bool IsValidObject { get; }

    /// <summary>
    ///     The highest point within an outline.
    /// </summary>
    IXYZ MaximumPoint { get; }

    /// <summary>
    ///     The lowest point within an outline.
    /// </summary>
    IXYZ MinimumPoint { get; }
}
