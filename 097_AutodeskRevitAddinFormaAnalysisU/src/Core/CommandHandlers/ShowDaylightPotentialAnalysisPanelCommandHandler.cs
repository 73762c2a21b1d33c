/*
 * Toggles the daylight potential panel from a Revit command. A click hides the panel when it is
 * visible and shows it otherwise. IsChecked reports the same visibility, so the button reflects
 * the panel's state. The enabled state comes from the base class.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.CommandHandlers;

public class ShowDaylightPotentialAnalysisPanelCommandHandler : CommandHandlerBase
{
    private static readonly string RevitCommandId = "ID_FORMA_DAYLIGHTPOTENTIAL";

    public ShowDaylightPotentialAnalysisPanelCommandHandler(ICommandRegistry registry, IAdWebServices adWebServices)
        : base(RevitCommandId, registry, adWebServices)
    {
    }

    protected override void ExecuteCommand(IUIApplication uiApp)
    {
        // The uiApp argument is not used; the panel state is read and changed through
        // Application.UIApp.
        var revitUiApp = Application.UIApp;
        if (DaylightPotentialPanel.Visible(revitUiApp))
        {
            DaylightPotentialPanel.Hide(revitUiApp);
        }
        else
        {
            DaylightPotentialPanel.Show(revitUiApp);
        }
    }

    protected override bool IsChecked(IUIApplication uiApp) => DaylightPotentialPanel.Visible(Application.UIApp);
}
