using Autodesk.Revit.UI;

namespace RouteAnalysisUI.Commands
{
    /// <summary>
    /// Adds the availability rule to the host's command, which runs as its own.
    /// </summary>
    public class SpatialGridCmd : AnalysisCmdBinding
    {
        public SpatialGridCmd(UIControlledApplication application) : base(application, "ID_ROUTE_ANALYSIS_SPATIAL_GRID", false)
        {
        }
    }
}
