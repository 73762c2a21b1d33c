using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// Orders a bar's intersections with constraint faces for one of its ends: the one nearest
    /// that end along the bar first.
    /// </summary>
    public class ResultComparer : IComparer<BarIntersection>
    {
        private readonly IList<Curve> m_bar;
        private readonly int m_end;

        public ResultComparer(IList<Curve> bar, int iEnd)
        {
            m_bar = bar;
            m_end = iEnd;
        }

        public int Compare(BarIntersection first, BarIntersection second)
        {
            return Distance(first).CompareTo(Distance(second));
        }

        private double Distance(BarIntersection intersection)
        {
            return System.Math.Abs(CurveUtils.distanceAlongSuccesiveCurvesBetweenPoints(m_bar, intersection.WCSPoint, intersection.CurveIndex(m_bar), m_end));
        }
    }
}
