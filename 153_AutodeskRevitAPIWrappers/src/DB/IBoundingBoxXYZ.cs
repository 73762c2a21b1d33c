namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.BoundingBoxXYZ" />
/// </summary>
public interface IBoundingBoxXYZ : IRevitAdapter
{
    /// <summary>
    ///     Provides (set/get) member variable ITransform value.
    /// </summary>
    ITransform Transform { get; }

    /// <summary>
    ///     Provides (set/get) member variable Max value.
    /// </summary>
    IXYZ Max { get; }

    /// <summary>
    ///     Provides (set/get) member variable Min value.
    /// </summary>
    IXYZ Min { get; }
}
