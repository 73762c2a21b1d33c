// Stand-in for the CAD host's data-model API: AnalysisDisplayDiagramSettings, settings of an analysis display style (a plain value object).
namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// IsValidObject is fixed at true in this stub, unlike the host's settings objects, which
    /// report false once disposed.
    /// </summary>
    public class AnalysisDisplayDiagramSettings
    {
        public AnalysisDisplayDiagramSettings() { }

        public AnalysisDisplayDiagramSettings(AnalysisDisplayDiagramSettings other)
        {
            Transparency = other.Transparency;
            TextLabelType = other.TextLabelType;
            Rounding = other.Rounding;
            OutlineLineWeight = other.OutlineLineWeight;
            OutlineColor = other.OutlineColor;
            FenceType = other.FenceType;
        }

        public bool IsValidObject => true;

        public int Transparency { get; set; }
        public AnalysisDisplayStyleDiagramTextLabelType TextLabelType { get; set; }
        public double Rounding { get; set; }
        public int OutlineLineWeight { get; set; }
        public Color OutlineColor { get; set; }
        public AnalysisDisplayStyleDiagramFenceType FenceType { get; set; }
    }
}
