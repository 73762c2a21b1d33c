// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleDiagramTextLabelType, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleDiagramTextLabelType
    {
        ShowNone = 1, ShowAll = 2, MaximumMinimum = 3
    }
}
