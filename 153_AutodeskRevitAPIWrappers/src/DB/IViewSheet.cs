namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ViewSheet" />
/// </summary>
public interface IViewSheet : IView
{
    /// <summary>
    ///     The number of the sheet.
    /// </summary>
    string SheetNumber { get; set; }
}
