/*
 * Registers the issues dockable pane with Revit. Configure builds a pane ID from
 * Constants.IssuesPaneGuid and registers the issues pane under the localized panel name.
 * IssuesPane's base constructor uses the same GUID, so the registered ID matches the pane's own
 * Id.
 */
using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Factories;
using Autodesk.Revit.Issues.Management.Localization;

namespace Autodesk.Revit.Issues.Management.UI;

public class RevitUiConfigurator : IRevitUiConfigurator
{
    private readonly IUIControlledApplication _controlledApplication;
    private readonly IIssuesPane _issuesPane;
    private readonly IDockablePaneIdFactory _paneIdFactory;

    public RevitUiConfigurator(IUIControlledApplication controlledApplication, IIssuesPane issuesPane, IDockablePaneIdFactory paneIdFactory)
    {
        Check.IsNotNull(issuesPane, nameof(issuesPane));
        Check.IsNotNull(paneIdFactory, nameof(paneIdFactory));
        Check.IsNotNull(controlledApplication, nameof(controlledApplication));

        _controlledApplication = controlledApplication;
        _issuesPane = issuesPane;
        _paneIdFactory = paneIdFactory;
    }

    public void Configure()
    {
        CreateIssuesPane();
    }

    private void CreateIssuesPane()
    {
        var paneId = _paneIdFactory.Create(Constants.IssuesPaneGuid);
        // The localized name is the title shown for the pane, and the issues pane object provides
        // its setup through SetupDockablePane.
        _controlledApplication.RegisterDockablePane(paneId, AddinResources.IssuesPanelName, _issuesPane);
    }
}
