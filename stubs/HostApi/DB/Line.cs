// Stand-in for the CAD host's data-model API: Line, a bound straight curve.
namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        private readonly XYZ m_start, m_end;

        private Line(XYZ start, XYZ end)
        {
            m_start = start;
            m_end = end;
        }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2) => endpoint1.IsAlmostEqualTo(endpoint2)
            ? throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The end points are too close together.", "endpoint2")
            : new Line(endpoint1, endpoint2);

        public override XYZ GetEndPoint(int index) => index switch
        {
            0 => m_start,
            1 => m_end,
            _ => throw new Exceptions.ArgumentOutOfRangeException(new Exceptions.FunctionId(), "index")
        };
    }
}
