// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleMarkerTextLabelType, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleMarkerTextLabelType
    {
        ShowNone = 1, ShowAll = 2
    }
}
