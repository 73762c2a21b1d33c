// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleMarkerType, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleMarkerType
    {
        Square, Dot, Triangle
    }
}
