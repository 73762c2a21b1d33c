using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Sets up the dockable panel data for the Revit Issues UI.
/// </summary>
public interface IRiaDockabledPaneDataConfigurator
{
    /// <summary>
    /// Configures the minimum size of the dockable pane, and assigns the pane to the framework element configurator.
    /// </summary>
    /// <param name="data">The dockable pane data to configure.</param>
    /// <param name="minimumWidth">The minimum width to allow the panel to be resized to.</param>
    void Configure(IDockablePaneProviderData data, int minimumWidth);
}
