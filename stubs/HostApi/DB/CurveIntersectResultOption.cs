// Stand-in for the CAD host's data-model API: CurveIntersectResultOption, how much a curve intersection reports.
namespace Autodesk.Revit.DB
{
    public enum CurveIntersectResultOption
    {
        Simple,
        Detailed
    }
}
