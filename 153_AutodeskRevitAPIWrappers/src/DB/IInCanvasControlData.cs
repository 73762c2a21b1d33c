namespace Autodesk.Revit.API.Wrappers.DB;
/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.InCanvasControlData" />
/// </summary>
public interface IInCanvasControlData : IRevitAdapter
{
    /// <summary>
    ///     Returns the associated image path.
    /// </summary>
    string ImagePath { get; }

    /// <summary>
    ///     The position of the control in model space.
    /// </summary>
    IXYZ Position { get; }
}
