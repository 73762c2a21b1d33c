/*
 * Runs the command with this ID by opening the CFD setup window, passing it a fixed endpoint path.
 */
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.CommandHandlers
{
    public class SetupCFDCommandHandler : CommandHandlerBase
    {
        private static readonly string REVIT_COMMAND_ID = "ID_FORMA_SETUP_CFD";
        private static readonly string CFD_ENDPOINT = "/forma-wind-cfd-setup/r3/";

        public SetupCFDCommandHandler() : base(REVIT_COMMAND_ID)
        { }

        protected override void ExecuteCommand(UIApplication uiApp)
        {
            // Show is called on whatever instance GetOrCreateInstance returns for this application
            // and endpoint, each time the command runs.
            var window = CFDSetupFormaWindAnalysisWindow.GetOrCreateInstance(uiApp, CFD_ENDPOINT);
            window.Show();
        }
    }
}
