// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleVectorTextType, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleVectorTextType
    {
        MagnitudeValue, ShowNone, ShowAll
    }
}
