/*
 * Base class for dockable panes identified by a GUID. It turns the GUID into a pane ID at
 * construction and applies the shared docking configuration with a 300-unit minimum width during
 * setup. Show, Hide and IsShown act on the live Revit pane, which is looked up again on each call.
 * When the pane does not exist, they do nothing or report it as not shown.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Factories;

namespace Autodesk.Revit.Issues.Management.UI;

public abstract class RiaDockablePane : IRiaDockablePane
{
    /// <summary>
    /// Minimum width given to the initial state of every derived pane.
    /// </summary>
    public static readonly int DefaultMinWidth = 300;

    private readonly IRiaDockabledPaneDataConfigurator _dockabledPaneDataConfigurator;
    private readonly IUIApplicationProvider _uiApplicationProvider;
    private readonly IDockablePaneStatic _dockablePaneStatic;

    protected RiaDockablePane(
        IDockablePaneIdFactory dockablePaneIdFactory, IRiaDockabledPaneDataConfigurator dockabledPaneDataConfigurator,
        IUIApplicationProvider uiApplicationProvider, IDockablePaneStatic dockablePaneStatic, Guid idGuid)
    {
        Check.IsNotNull(dockablePaneIdFactory, nameof(dockablePaneIdFactory));
        Check.IsNotNull(dockabledPaneDataConfigurator, nameof(dockabledPaneDataConfigurator));
        Check.IsNotNull(uiApplicationProvider, nameof(uiApplicationProvider));
        Check.IsNotNull(dockablePaneStatic, nameof(dockablePaneStatic));

        _dockabledPaneDataConfigurator = dockabledPaneDataConfigurator;
        _uiApplicationProvider = uiApplicationProvider;
        _dockablePaneStatic = dockablePaneStatic;

        Id = dockablePaneIdFactory.Create(idGuid);
    }

    /// <summary>
    /// Returns null for a pane that is not registered, so UIApplication is read only for an
    /// existing pane. UIApplication throws if the provider has not been initialized.
    /// </summary>
    protected IDockablePane DockablePane
    {
        get
        {
            if (_dockablePaneStatic.PaneExists(Id))
            {
                return _uiApplicationProvider.UIApplication.GetDockablePane(Id);
            }

            return null;
        }
    }

    public IDockablePaneId Id { get; }

    public void Hide()
    {
        DockablePane?.Hide();
    }

    public bool IsShown()
    {
        return DockablePane?.IsShown() ?? false;
    }

    public virtual void SetupDockablePane(IDockablePaneProviderData data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        // Derived classes that override this call it first, as IssuesPane does, so the docking
        // configuration is in place before they add content.
        _dockabledPaneDataConfigurator.Configure(data, DefaultMinWidth);
    }

    public void Show()
    {
        DockablePane?.Show();
    }
}
