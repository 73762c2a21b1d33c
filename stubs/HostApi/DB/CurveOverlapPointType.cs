// Stand-in for the CAD host's data-model API: CurveOverlapPointType, whether curves cross at a point or overlap.
namespace Autodesk.Revit.DB
{
    public enum CurveOverlapPointType
    {
        Point,
        OverlapStart,
        OverlapEnd
    }
}
