// Stand-in for the CAD host's data-model API: BuildingEnvelopeAnalyzerOptions, how the building envelope is looked for.
namespace Autodesk.Revit.DB.Analysis
{
    public class BuildingEnvelopeAnalyzerOptions
    {
        public bool AnalyzeEnclosedSpaceVolumes { get; set; }

        public double GridCellSize { get; set; } = 3.0;
    }
}
