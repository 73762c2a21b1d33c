// Stand-in for the CAD host's data-model API: ViewSystemsAnalysisReport, the report view of a systems analysis; the stand-in runs no simulation.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class ViewSystemsAnalysisReport : View
    {
        private static readonly HashSet<ElementId> s_pending = new HashSet<ElementId>();

        /// <summary>The options of the requested analysis; null until one is requested.</summary>
        public SystemsAnalysisOptions RequestedOptions { get; private set; }

        public static ViewSystemsAnalysisReport Create(Document document, string name)
        {
            document.RequireTransaction();
            return document.CreateElement(new ViewSystemsAnalysisReport { Name = name });
        }

        /// <summary>Queues the analysis; the host would run it in the background and fill the report.</summary>
        public void RequestSystemsAnalysis(SystemsAnalysisOptions options)
        {
            RequestedOptions = options;
            s_pending.Add(Id);
        }

        public static void CancelSystemsAnalysis(Document document, ElementId reportViewId) => s_pending.Remove(reportViewId);
    }
}
