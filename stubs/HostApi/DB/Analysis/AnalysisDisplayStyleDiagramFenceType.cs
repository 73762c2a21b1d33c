// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleDiagramFenceType, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleDiagramFenceType
    {
        None, TopMomentSide, BottomMomentSide
    }
}
