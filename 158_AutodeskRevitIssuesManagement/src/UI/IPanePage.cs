using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Entry point for initializing the Revit Issues Dockable pane UI.
/// </summary>
public interface IPanePage
{
    /// <summary>
    /// Used to tell the pane to re-render itself.
    /// </summary>
    void SetFrameworkElement(IDockablePaneProviderData data);

    /// <summary>
    /// For anything in the Revit Issues Dockable pane that needs to marshal onto the UI thread.
    /// </summary>
    Task DispatcherInvokeAsync(Action callback);
}
