namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ViewOrientation3D" />
/// </summary>
public interface IViewOrientation3D : IRevitAdapter
{
    /// <summary>
    ///     The position vector of current view point.
    /// </summary>
    IXYZ EyePosition { get; }

    /// <summary>
    ///     The forward direction vector of current view point.
    /// </summary>
    IXYZ ForwardDirection { get; }

    /// <summary>
    ///     The up direciton vector of current view point.
    /// </summary>
    IXYZ UpDirection { get; }
}
