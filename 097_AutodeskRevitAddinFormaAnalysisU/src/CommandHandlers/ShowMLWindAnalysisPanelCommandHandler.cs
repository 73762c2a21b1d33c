/*
 * Toggles the ML wind analysis panel for the command with this ID. Running the command hides the
 * panel when it is visible and shows it otherwise, and the checked state reads the same visibility
 * query, so the two stay in step.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.CommandHandlers
{
    /// <summary>
    /// Handles the ML-based Forma wind analysis panel command.
    /// Toggles visibility of the MLFormaWindAnalysisPanel.
    /// </summary>
    public class ShowMLWindAnalysisPanelCommandHandler : CommandHandlerBase
    {
        private static readonly string REVIT_COMMAND_ID = "ID_FORMA_ML_WIND_ANALYSIS";

        public ShowMLWindAnalysisPanelCommandHandler() : base(REVIT_COMMAND_ID) { }

        protected override void ExecuteCommand(UIApplication uiApp)
        {
            if (MLFormaWindAnalysisPanel.Visible(uiApp))
            {
                MLFormaWindAnalysisPanel.Hide(uiApp);
            }
            else
            {
                MLFormaWindAnalysisPanel.Show(uiApp);
            }
        }

        /// <summary>
        /// After a toggle, the button reads checked exactly when the panel is shown.
        /// </summary>
        protected override bool IsChecked(UIApplication uiApp)
        {
            return MLFormaWindAnalysisPanel.Visible(uiApp);
        }
    }
}
