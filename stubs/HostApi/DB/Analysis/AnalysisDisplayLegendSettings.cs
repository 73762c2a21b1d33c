// Stand-in for the CAD host's data-model API: AnalysisDisplayLegendSettings, settings of an analysis display style (a plain value object).
namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// IsValidObject is fixed at true in this stub, unlike the host's settings objects, which
    /// report false once disposed.
    /// </summary>
    public class AnalysisDisplayLegendSettings
    {
        public AnalysisDisplayLegendSettings() { }

        public AnalysisDisplayLegendSettings(AnalysisDisplayLegendSettings other)
        {
            ColorRangeHeight = other.ColorRangeHeight;
            ColorRangeWidth = other.ColorRangeWidth;
            TextTypeId = other.TextTypeId;
            HeadingTextTypeId = other.HeadingTextTypeId;
            ShowLegend = other.ShowLegend;
            ShowDataDescription = other.ShowDataDescription;
            Rounding = other.Rounding;
            NumberForScale = other.NumberForScale;
        }

        public bool IsValidObject => true;

        public double ColorRangeHeight { get; set; }
        public double ColorRangeWidth { get; set; }
        public ElementId TextTypeId { get; set; }
        public ElementId HeadingTextTypeId { get; set; }
        public bool ShowLegend { get; set; }
        public bool ShowDataDescription { get; set; }
        public double Rounding { get; set; }
        public int NumberForScale { get; set; }
    }
}
