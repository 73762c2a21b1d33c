using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Reinforcement.Utilities;

namespace FreeFormRebar
{
    /// <summary>
    /// Where a bar meets a constraint face.
    /// </summary>
    public class BarIntersection
    {
        public CurveIntersection CurveIntersection { get; set; }

        /// <summary>True when the point lies within the bar's curve, not on its extension.</summary>
        public bool OnCurve { get; set; }

        /// <summary>The point in world coordinates.</summary>
        public XYZ WCSPoint
        {
            get { return GetWCSPoint(); }
        }

        public XYZ GetWCSPoint()
        {
            return CurveIntersection.Face.Transform.OfPoint(CurveIntersection.IntersectionPnt);
        }

        /// <summary>The index of the bar curve the point lies on (or on whose extension it lies nearest); -1 for none.</summary>
        public int CurveIndex(IList<Curve> bar)
        {
            XYZ point = GetWCSPoint();
            int best = -1;
            double bestDistance = double.MaxValue;
            for (int i = 0; i < bar.Count; i++)
            {
                Curve extended = bar[i].Clone();
                if (extended is Line)
                    extended.MakeUnbound();
                double distance = extended.Project(point)?.Distance ?? double.MaxValue;
                if (DoubleUtils.IsLessThan(distance, bestDistance, DoubleUtils.drawTolerance))
                {
                    best = i;
                    bestDistance = distance;
                }
            }
            return best;
        }

        /// <summary>Drops the curves beyond the intersection's curve at the bar end: before it at the start (0), after it at the end (1).</summary>
        public bool RemoveExcessCurves(IList<Curve> bar, int iEnd, int curveIndex)
        {
            if (curveIndex < 0 || curveIndex >= bar.Count)
                return false;
            if (iEnd == 0)
            {
                for (int i = 0; i < curveIndex; i++)
                    bar.RemoveAt(0);
            }
            else
            {
                while (bar.Count > curveIndex + 1)
                    bar.RemoveAt(bar.Count - 1);
            }
            return true;
        }
    }
}
