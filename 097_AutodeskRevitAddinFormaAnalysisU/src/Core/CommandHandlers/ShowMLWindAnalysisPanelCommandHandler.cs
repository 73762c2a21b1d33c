/*
 * Toggles the ML wind analysis panel. A click hides the panel when it is visible and shows it
 * otherwise. IsChecked reports that visibility so the ribbon button stays in step. Enabling still
 * follows the base class's document and login checks.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.CommandHandlers;

public class ShowMLWindAnalysisPanelCommandHandler : CommandHandlerBase
{
    private static readonly string RevitCommandId = "ID_FORMA_ML_WIND_ANALYSIS";

    public ShowMLWindAnalysisPanelCommandHandler(ICommandRegistry registry, IAdWebServices adWebServices)
        : base(RevitCommandId, registry, adWebServices)
    {
    }

    protected override void ExecuteCommand(IUIApplication uiApp)
    {
        var revitUiApp = Application.UIApp;
        if (MLFormaWindAnalysisPanel.Visible(revitUiApp))
        {
            MLFormaWindAnalysisPanel.Hide(revitUiApp);
        }
        else
        {
            MLFormaWindAnalysisPanel.Show(revitUiApp);
        }
    }

    /// <summary>
    /// Reads visibility through Application.UIApp, the same object ExecuteCommand toggles, rather
    /// than through uiApp.
    /// </summary>
    protected override bool IsChecked(IUIApplication uiApp) => MLFormaWindAnalysisPanel.Visible(Application.UIApp);
}
