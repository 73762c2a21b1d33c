// Stand-in for the CAD host's data-model API: AnalysisDisplayDeformedShapeSettings, settings of an analysis display style (a plain value object).
namespace Autodesk.Revit.DB.Analysis
{
    public class AnalysisDisplayDeformedShapeSettings
    {
        public AnalysisDisplayDeformedShapeSettings() { }

        public AnalysisDisplayDeformedShapeSettings(AnalysisDisplayDeformedShapeSettings other)
        {
            TextLabelType = other.TextLabelType;
            Rounding = other.Rounding;
            Transparency = other.Transparency;
            GridColor = other.GridColor;
            ShowContourLines = other.ShowContourLines;
        }

        public bool IsValidObject => true;

        public AnalysisDisplayStyleDeformedShapeTextLabelType TextLabelType { get; set; }
        public double Rounding { get; set; }
        public int Transparency { get; set; }
        public Color GridColor { get; set; }
        public bool ShowContourLines { get; set; }
    }
}
