// Stand-in for the CAD host's data-model API: AnalysisDisplayStyleColorSettingsType, an analysis-visualisation display option.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisDisplayStyleColorSettingsType
    {
        GradientColor, SolidColorRanges, FixedBanded
    }
}
