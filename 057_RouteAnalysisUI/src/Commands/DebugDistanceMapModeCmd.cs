using Autodesk.Revit.UI;

namespace RouteAnalysisUI.Commands
{
    /// <summary>
    /// Adds the availability rule to the host's command, which runs as its own.
    /// </summary>
    public class DebugDistanceMapModeCmd : AnalysisCmdBinding
    {
        public DebugDistanceMapModeCmd(UIControlledApplication application) : base(application, "ID_ROUTE_ANALYSIS_DEBUG_DISTANCE_MAP_MODE", false)
        {
        }
    }
}
