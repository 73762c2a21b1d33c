/*
 * Toggles the wind CFD setup window for the active document. If the window is showing, the command
 * closes it. Otherwise it fetches or creates the window with a fixed endpoint and shows it. The
 * ribbon button's checked state mirrors that same visibility. Enabling the command is left to the
 * base class.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.CommandHandlers;

public class SetupCFDCommandHandler : CommandHandlerBase
{
    private static readonly string RevitCommandId = "ID_FORMA_SETUP_CFD";
    /// <summary>
    /// Endpoint path handed to GetOrCreateInstance along with the API context accessor.
    /// </summary>
    private static readonly string CfdEndpoint = "/forma-wind-cfd-setup/r3/";

    public SetupCFDCommandHandler(ICommandRegistry registry, IAdWebServices adWebServices)
        : base(RevitCommandId, registry, adWebServices)
    {
    }

    protected override void ExecuteCommand(IUIApplication uiApp)
    {
        if (CFDSetupFormaWindAnalysisWindow.IsVisibleForTheActiveDocument(Application.UIApp))
        {
            CFDSetupFormaWindAnalysisWindow.CloseForTheActiveDocument(Application.UIApp);
            // Returning here stops the same click from reopening the window it just closed.
            return;
        }

        var setupWindow = CFDSetupFormaWindAnalysisWindow.GetOrCreateInstance(Application.UIApp, CfdEndpoint, Application.ApiContextAccessor);
        setupWindow.Show();
    }

    protected override bool IsChecked(IUIApplication uiApp) => CFDSetupFormaWindAnalysisWindow.IsVisibleForTheActiveDocument(Application.UIApp);
}
