// Stand-in for the CAD host's data-model API: ViewHVACLoadsReport, the view showing a heating and cooling loads report.
using System.Linq;
using Autodesk.Revit.DB.Analysis;

namespace Autodesk.Revit.DB
{
    public class ViewHVACLoadsReport : View
    {
        internal const string ReportTypeParameter = "Report Type";

        public ViewHVACLoadsReport() => AddParameter(new Parameter(ReportTypeParameter, ""));

        /// <summary>The report view of the given name, created when the document has none.</summary>
        public static ViewHVACLoadsReport Create(Document document, string viewName)
        {
            document.RequireTransaction();
            return document.Elements.OfType<ViewHVACLoadsReport>().FirstOrDefault(v => v.Name == viewName) ??
                document.CreateElement(new ViewHVACLoadsReport { Name = viewName });
        }

        /// <summary>
        /// Runs the loads analysis into this report. The stand-in computes no loads: it records the report type the
        /// document's energy settings ask for.
        /// </summary>
        public void RunLoadsAnalysis()
        {
            Document.RequireTransaction();
            string reportType = (EnergyDataSettings.GetEnergyDataSettings(Document)?.ProjectReportType ?? HVACLoadLoadsReportType.Standard).ToString();
            GetOrderedParameters().First(p => p.Definition.Name == ReportTypeParameter).Set(reportType);
        }
    }
}
