// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleVectorPosition, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleVectorPosition
    {
        Beginning, Center, End
    }
}
