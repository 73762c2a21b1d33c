// Stand-in for the CAD host's data-model API: SystemsAnalysisOptions, the inputs of a systems analysis.
namespace Autodesk.Revit.DB.Analysis
{
    public class SystemsAnalysisOptions : APIObject
    {
        public string WeatherFile { get; set; } = "";

        public string WorkflowFile { get; set; } = "";

        public string OutputFolder { get; set; } = "";
    }
}
