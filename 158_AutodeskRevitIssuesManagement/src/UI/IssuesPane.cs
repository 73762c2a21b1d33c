/*
 * Issues dockable pane. Its base class builds its ID from Constants.IssuesPaneGuid, and during
 * setup it applies the shared pane configuration and then sets the issues page as the pane's
 * element.
 */
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Factories;

namespace Autodesk.Revit.Issues.Management.UI;

public class IssuesPane : RiaDockablePane, IIssuesPane
{
    private readonly IPanePage _panePage;

    public IssuesPane(
        IDockablePaneIdFactory dockablePaneIdFactory, IRiaDockabledPaneDataConfigurator riaDockabledPaneDataConfigurator,
        IIssuesPanePage panePage, IUIApplicationProvider uiApplicationProvider, IDockablePaneStatic dockablePaneStatic)
        : base(dockablePaneIdFactory, riaDockabledPaneDataConfigurator, uiApplicationProvider, dockablePaneStatic, Constants.IssuesPaneGuid)
    {
        _panePage = panePage;
    }

    public override void SetupDockablePane(IDockablePaneProviderData data)
    {
        // The base setup checks data for null and sets the initial docking state before the page
        // is attached.
        base.SetupDockablePane(data);
        _panePage.SetFrameworkElement(data);
    }
}
