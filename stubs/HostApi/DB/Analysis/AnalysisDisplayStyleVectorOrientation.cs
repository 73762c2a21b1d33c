// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleVectorOrientation, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleVectorOrientation
    {
        FromPoint, ToPoint, FromPointTowardsPoint
    }
}
