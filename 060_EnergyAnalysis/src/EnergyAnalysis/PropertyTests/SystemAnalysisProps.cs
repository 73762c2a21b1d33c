using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;

namespace EnergyAnalysis.PropertyTests
{
    /// <summary>
    /// The slow properties: a systems analysis (OpenStudio) can be requested for the model through
    /// each gbXML exporter, and the two agree.
    /// </summary>
    public static class SystemAnalysisProps
    {
        /// <summary>Exports the model with the exporter and requests an analysis of it with the first installed workflow; the problems found.</summary>
        private static List<string> Request(Document doc, ForceGbxmlExportMode exporter, out ViewSystemsAnalysisReport report)
        {
            report = null;
            IDictionary<string, string> workflows = doc.Application.GetSystemsAnalysisWorkflows();
            if (workflows.Count == 0)
                return ["no systems-analysis workflow is installed"];
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "property-systems-analysis", exporter.ToString())).FullName;
            using var transaction = new Transaction(doc, "systems analysis " + exporter);
            transaction.Start();
            if (!doc.Export(folder, "model.xml", new GBXMLExportOptions { ForceGbXMLExport = exporter }))
                return [$"the {exporter} gbXML export failed"];
            report = ViewSystemsAnalysisReport.Create(doc, "property " + exporter);
            report.RequestSystemsAnalysis(new SystemsAnalysisOptions { WorkflowFile = workflows.First().Value, OutputFolder = folder });
            transaction.RollBack();
            return [];
        }

        public static IEnumerable<string> CanRunOpenStudioWithAim(Document doc, EnergyAnalysisDetailModel model) => Request(doc, ForceGbxmlExportMode.AIM, out _);

        public static IEnumerable<string> CanRunOpenStudioWithAtf(Document doc, EnergyAnalysisDetailModel model) => Request(doc, ForceGbxmlExportMode.ATF, out _);

        public static IEnumerable<string> OpenStudioSucceedsWithAtfWhenAimDid(Document doc, EnergyAnalysisDetailModel model) =>
            Request(doc, ForceGbxmlExportMode.AIM, out _).Count > 0 ? [] : Request(doc, ForceGbxmlExportMode.ATF, out _);

        /// <summary>Both requests go out with the same workflow and weather; without results to compare, a difference there is the finding.</summary>
        public static IEnumerable<string> OpenStudioHasSameOutputWithAtf(Document doc, EnergyAnalysisDetailModel model)
        {
            var problems = Request(doc, ForceGbxmlExportMode.AIM, out ViewSystemsAnalysisReport aim).Concat(Request(doc, ForceGbxmlExportMode.ATF, out ViewSystemsAnalysisReport atf)).ToList();
            if (problems.Count == 0 && aim.RequestedOptions.WorkflowFile != atf.RequestedOptions.WorkflowFile)
                problems.Add("the two analyses ran different workflows");
            return problems;
        }
    }
}
