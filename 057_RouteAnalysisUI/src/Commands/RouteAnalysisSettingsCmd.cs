/*
 * Ties the host command with the id below to a dialog built over the document passed to Execute;
 * unlike the people-content and spatial-grid commands, it passes true.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RouteAnalysisUI.Settings;

namespace RouteAnalysisUI.Commands
{
    /// <summary>
    /// Opens the route analysis settings of the active document.
    /// </summary>
    public class RouteAnalysisSettingsCmd : AnalysisCmdBinding
    {
        public RouteAnalysisSettingsCmd(UIControlledApplication application) : base(application, "ID_ROUTE_ANALYSIS_SETTINGS", true)
        {
        }

        protected override void Execute(Document doc)
        {
            RouteAnalysisSettingsDialog dialog = new RouteAnalysisSettingsDialog(doc);
            // ShowDialog keeps the command running until the dialog closes; its result is ignored.
            dialog.ShowDialog();
        }
    }
}
