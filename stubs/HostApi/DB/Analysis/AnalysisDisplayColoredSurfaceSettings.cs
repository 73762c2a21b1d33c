// Stand-in for the CAD host's data-model API: AnalysisDisplayColoredSurfaceSettings, settings of an analysis display style (a plain value object).
namespace Autodesk.Revit.DB.Analysis
{
    public class AnalysisDisplayColoredSurfaceSettings
    {
        public AnalysisDisplayColoredSurfaceSettings() { }

        public AnalysisDisplayColoredSurfaceSettings(AnalysisDisplayColoredSurfaceSettings other)
        {
            ShowGridLines = other.ShowGridLines;
            ShowContourLines = other.ShowContourLines;
            GridColor = other.GridColor;
            GridLineWeight = other.GridLineWeight;
            Transparency = other.Transparency;
        }

        public bool IsValidObject => true;

        public bool ShowGridLines { get; set; }
        public bool ShowContourLines { get; set; }
        public Color GridColor { get; set; }
        public int GridLineWeight { get; set; }
        public int Transparency { get; set; }
    }
}
