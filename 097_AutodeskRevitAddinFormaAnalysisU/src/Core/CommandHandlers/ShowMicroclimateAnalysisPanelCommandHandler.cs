/*
 * Toggles the microclimate panel from a Revit command. A click hides the panel when it is visible
 * and shows it otherwise. IsChecked returns that visibility so the button shows on or off.
 * Enabling is inherited from the base class.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.CommandHandlers;

public class ShowMicroclimateAnalysisPanelCommandHandler : CommandHandlerBase
{
    private static readonly string RevitCommandId = "ID_FORMA_MICROCLIMATE";

    public ShowMicroclimateAnalysisPanelCommandHandler(ICommandRegistry registry, IAdWebServices adWebServices)
        : base(RevitCommandId, registry, adWebServices)
    {
    }

    protected override void ExecuteCommand(IUIApplication uiApp)
    {
        // The passed uiApp is ignored here; every panel call goes through Application.UIApp.
        var revitUiApp = Application.UIApp;
        if (MicroclimatePanel.Visible(revitUiApp))
        {
            MicroclimatePanel.Hide(revitUiApp);
        }
        else
        {
            MicroclimatePanel.Show(revitUiApp);
        }
    }

    protected override bool IsChecked(IUIApplication uiApp) => MicroclimatePanel.Visible(Application.UIApp);
}
