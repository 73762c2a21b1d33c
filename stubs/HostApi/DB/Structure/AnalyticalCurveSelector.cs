// Stand-in for the CAD host's data-model API: AnalyticalCurveSelector, which part of an analytical curve a selector picks.
namespace Autodesk.Revit.DB.Structure
{
    public enum AnalyticalCurveSelector
    {
        WholeCurve,
        StartPoint,
        EndPoint
    }
}
