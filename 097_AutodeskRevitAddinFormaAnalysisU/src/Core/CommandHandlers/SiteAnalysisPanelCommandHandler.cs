/*
 * Toggles the site analyses panel. A click hides the panel when it is visible and shows it
 * otherwise. IsChecked reports that visibility for the button. The base class decides whether the
 * command is enabled.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.CommandHandlers;

public class SiteAnalysisPanelCommandHandler : CommandHandlerBase
{
    private static readonly string RevitCommandId = "ID_FORMA_SITE_ANALYSES";

    public SiteAnalysisPanelCommandHandler(ICommandRegistry registry, IAdWebServices adWebServices)
        : base(RevitCommandId, registry, adWebServices)
    {
    }

    protected override void ExecuteCommand(IUIApplication uiApp)
    {
        var revitUiApp = Application.UIApp;
        if (SiteAnalysisPanel.Visible(revitUiApp))
            SiteAnalysisPanel.Hide(revitUiApp);
        else
            SiteAnalysisPanel.Show(revitUiApp);
    }

    /// <summary>
    /// Uses the same Application.UIApp visibility check as ExecuteCommand, so the checked state
    /// matches what a click would toggle.
    /// </summary>
    protected override bool IsChecked(IUIApplication uiApp) => SiteAnalysisPanel.Visible(Application.UIApp);
}
