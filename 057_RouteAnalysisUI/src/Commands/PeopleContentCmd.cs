using Autodesk.Revit.UI;

namespace RouteAnalysisUI.Commands
{
    /// <summary>
    /// Adds the availability rule to the host's command, which runs as its own.
    /// </summary>
    public class PeopleContentCmd : AnalysisCmdBinding
    {
        public PeopleContentCmd(UIControlledApplication application) : base(application, "ID_ROUTE_ANALYSIS_PEOPLE_CONTENT", false)
        {
        }
    }
}
