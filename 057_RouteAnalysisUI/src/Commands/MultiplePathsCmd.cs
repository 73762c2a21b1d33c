using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RouteAnalysisUI.Settings;

namespace RouteAnalysisUI.Commands
{
    /// <summary>
    /// Asks for the separation between multiple paths of travel; the value entered is kept for
    /// the session and offered again next time.
    /// </summary>
    public class MultiplePathsCmd : AnalysisCmdBinding
    {
        public MultiplePathsCmd(UIControlledApplication application) : base(application, "ID_ROUTE_ANALYSIS_MULTIPLE_PATHS", true)
        {
        }

        /// <summary>
        /// The separation in internal units (feet).
        /// </summary>
        public static double Separation { get; private set; } = 3.0;

        protected override void Execute(Document doc)
        {
            MultiplePathsSettingsDialog dialog = new MultiplePathsSettingsDialog(doc, Separation);
            if (dialog.ShowDialog() == true)
            {
                Separation = dialog.SeparationValue;
            }
        }
    }
}
