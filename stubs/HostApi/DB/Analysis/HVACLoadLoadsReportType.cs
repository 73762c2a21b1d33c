// Stand-in for the CAD host's data-model API: HVACLoadLoadsReportType, how much a heating and cooling loads report tells.
namespace Autodesk.Revit.DB.Analysis
{
    public enum HVACLoadLoadsReportType
    {
        Simple,
        Standard,
        Detailed,
        Compact
    }
}
