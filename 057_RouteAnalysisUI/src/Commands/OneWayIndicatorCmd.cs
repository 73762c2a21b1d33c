using Autodesk.Revit.UI;

namespace RouteAnalysisUI.Commands
{
    /// <summary>
    /// Adds the availability rule to the host's command, which runs as its own.
    /// </summary>
    public class OneWayIndicatorCmd : AnalysisCmdBinding
    {
        public OneWayIndicatorCmd(UIControlledApplication application) : base(application, "ID_ROUTE_ANALYSIS_ONE_WAY_INDICATOR", false)
        {
        }
    }
}
