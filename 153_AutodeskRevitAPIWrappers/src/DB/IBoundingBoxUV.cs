namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.BoundingBoxUV" />
/// </summary>
public interface IBoundingBoxUV : IRevitAdapter
{
    /// <summary>
    ///     Provides access to the element of the bounding box.
    /// </summary>
    IUV get_Bounds(int idx);

    /// <summary>
    ///     Provides (set/get) member variable Max value.
    /// </summary>
    IUV Max { get; set; }

    /// <summary>
    ///     Provides (set/get) member variable Min value.
    /// </summary>
    IUV Min { get; set; }
}
