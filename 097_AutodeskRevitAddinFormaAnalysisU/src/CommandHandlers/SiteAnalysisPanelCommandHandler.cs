/*
 * Toggles the site analysis panel for the command with this ID. Running it hides the panel when it
 * is visible and shows it otherwise, and the checked state reads the same visibility query.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.Addin.FormaAnalysisUI.UI;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.CommandHandlers
{
    /// <summary>
    /// Handles the site analysis panel command
    /// </summary>
    public class SiteAnalysisPanelCommandHandler : CommandHandlerBase
    {
        private static readonly string REVIT_COMMAND_ID = "ID_FORMA_SITE_ANALYSES";

        public SiteAnalysisPanelCommandHandler() : base(REVIT_COMMAND_ID) { }

        protected override void ExecuteCommand(UIApplication uiApp)
        {
            if (SiteAnalysisPanel.Visible(uiApp))
            {
                SiteAnalysisPanel.Hide(uiApp);
            }
            else
            {
                SiteAnalysisPanel.Show(uiApp);
            }
        }

        /// <summary>
        /// Reports the panel's current visibility, so the button is checked exactly while the panel
        /// is shown.
        /// </summary>
        protected override bool IsChecked(UIApplication uiApp)
        {
            return SiteAnalysisPanel.Visible(uiApp);
        }
    }
}
