/*
 * Fills a dockable pane's provider data: contextual help pointing at the add-in's help link URL,
 * and an initial state docked on the right with the given minimum width and hidden by default.
 */
using System;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Factories;
using Autodesk.Revit.Issues.Management.Configuration;

namespace Autodesk.Revit.Issues.Management.UI;

public class RiaDockablePaneDataConfigurator : IRiaDockabledPaneDataConfigurator
{
    private readonly IContextualHelpFactory _helpFactory;
    private readonly IDockablePaneStateFactory _dockablePaneStateFactory;
    private readonly IHelpLinkProvider _helpLinkProvider;

    public RiaDockablePaneDataConfigurator(
        IContextualHelpFactory helpFactory, IDockablePaneStateFactory dockablePaneStateFactory, IHelpLinkProvider helpLinkProvider)
    {
        _helpFactory = helpFactory;
        _dockablePaneStateFactory = dockablePaneStateFactory;
        _helpLinkProvider = helpLinkProvider;
    }

    public void Configure(IDockablePaneProviderData data, int minimumWidth)
    {
        if (data == null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        var uri = _helpLinkProvider.GetHelpLink();
        data.ContextualHelp = _helpFactory.Create(ContextualHelpType.Url, uri);
        // The state object is created and assigned first, and its fields are then set through
        // data.InitialState, so the values land on the object that data holds.
        data.InitialState = _dockablePaneStateFactory.Create();
        data.InitialState.DockPosition = DockPosition.Right;
        data.InitialState.MinimumWidth = minimumWidth;
        // The pane stays hidden until something shows it, for example RiaDockablePane.Show.
        data.VisibleByDefault = false;
    }
}
