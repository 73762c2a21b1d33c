// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleVectorArrowheadScale, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleVectorArrowheadScale
    {
        ExtraSmall, Small, Medium, Large
    }
}
