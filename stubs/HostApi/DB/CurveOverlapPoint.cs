// Stand-in for the CAD host's data-model API: CurveOverlapPoint, one point where two curves meet.
namespace Autodesk.Revit.DB
{
    public class CurveOverlapPoint : APIObject
    {
        internal CurveOverlapPoint(XYZ point) => Point = point;

        public XYZ Point { get; }
    }
}
