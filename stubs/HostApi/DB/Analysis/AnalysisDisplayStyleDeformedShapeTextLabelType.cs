// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleDeformedShapeTextLabelType, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleDeformedShapeTextLabelType
    {
        ShowNone = 1, ShowAll = 2
    }
}
