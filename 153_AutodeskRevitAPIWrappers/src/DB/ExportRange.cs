namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.ExportRange" />
/// </summary>
public enum ExportRange
{
    //
    // Summary:
    //     The current view.
    CurrentView,
    //
    // Summary:
    //     The visible region of the current view.
    VisibleRegionOfCurrentView,
    //
    // Summary:
    //     A set of views.
    SetOfViews
}
