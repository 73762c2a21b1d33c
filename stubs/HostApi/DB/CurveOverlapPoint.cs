// Stand-in for the CAD host's data-model API: CurveOverlapPoint, one point where two curves meet.
namespace Autodesk.Revit.DB
{
    public class CurveOverlapPoint : APIObject
    {
        internal CurveOverlapPoint(XYZ point, double firstParameter = 0, double secondParameter = 0)
        {
            Point = point;
            FirstParameter = firstParameter;
            SecondParameter = secondParameter;
        }

        public XYZ Point { get; }

        /// <summary>The stand-in reports crossing points only.</summary>
        public CurveOverlapPointType Type => CurveOverlapPointType.Point;

        /// <summary>The raw parameters of the point on the first and the second curve.</summary>
        public double FirstParameter { get; }

        public double SecondParameter { get; }
    }
}
