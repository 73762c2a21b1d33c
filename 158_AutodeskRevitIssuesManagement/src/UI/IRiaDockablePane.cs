using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// The Revit Issues UI dockable pane.
/// </summary>
public interface IRiaDockablePane : IDockablePane, IDockablePaneProvider
{
    /// <summary>
    /// Gets the dockable pane ID
    /// </summary>
    IDockablePaneId Id { get; }
}
