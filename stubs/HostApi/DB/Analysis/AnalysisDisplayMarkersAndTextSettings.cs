// Stand-in for the CAD host's data-model API: AnalysisDisplayMarkersAndTextSettings, settings of an analysis display style (a plain value object).
namespace Autodesk.Revit.DB.Analysis
{
    public class AnalysisDisplayMarkersAndTextSettings
    {
        public AnalysisDisplayMarkersAndTextSettings() { }

        public AnalysisDisplayMarkersAndTextSettings(AnalysisDisplayMarkersAndTextSettings other)
        {
            MarkerType = other.MarkerType;
            TextLabelType = other.TextLabelType;
            Rounding = other.Rounding;
            MarkerSize = other.MarkerSize;
        }

        public bool IsValidObject => true;

        public AnalysisDisplayStyleMarkerType MarkerType { get; set; }
        public AnalysisDisplayStyleMarkerTextLabelType TextLabelType { get; set; }
        public double Rounding { get; set; }
        public double MarkerSize { get; set; }
    }
}
