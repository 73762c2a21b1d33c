using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FreeFormRebar
{
    /// <summary>
    /// Shapes the sections an aligned set's bar planes cut from the host faces into bars: closing
    /// and stitching loops, keeping successive bars running the same way, and settling stirrups
    /// that cross themselves.
    /// </summary>
    public static class BarGeomUtil
    {
        /// <summary>1 when the vectors point the same way, -1 when they point opposite ways, 0 when they are not parallel.</summary>
        public static int vecsAreParallel(XYZ first, XYZ second) => ReinforcementUtilities.MathUtils.IsParallelApproxTo(first, second);

        public static bool isClosedLoop(List<IntersectionInfo> loop)
        {
            return loop.Count > 0 && loop[0].CurveTrf.GetEndPoint(0).IsAlmostEqualTo(loop[loop.Count - 1].CurveTrf.GetEndPoint(1), DoubleUtils.drawTolerance);
        }

        /// <summary>The set's bars as the host had them before this run; none on a first run.</summary>
        public static void KeepDirectionForFirstBar(RebarCurvesData data, ref IList<IList<Curve>> oldBar)
        {
            RebarUpdateCurvesData updateData = data.GetRebarUpdateCurvesData();
            if (updateData.GetNumberOfBars() == 0)
            {
                oldBar = null;
                return;
            }
            oldBar = new List<IList<Curve>>();
            for (int i = 0; i < updateData.GetNumberOfBars(); i++)
                oldBar.Add(updateData.GetBarGeometry(i));
        }

        /// <summary>Turns the bar round when it runs against the reference bar (from its start to its end); returns whether it did.</summary>
        public static bool AlignBars(List<IntersectionInfo> reference, ref List<IntersectionInfo> bar)
        {
            if (reference == null || bar == null || reference.Count == 0 || bar.Count == 0)
                return false;
            XYZ referenceRun = reference[reference.Count - 1].CurveTrf.GetEndPoint(1) - reference[0].CurveTrf.GetEndPoint(0);
            XYZ barRun = bar[bar.Count - 1].CurveTrf.GetEndPoint(1) - bar[0].CurveTrf.GetEndPoint(0);
            if (referenceRun.IsZeroLength() || barRun.IsZeroLength())
            {
                // Closed loops: compare the direction of their first curves.
                referenceRun = CurveUtils.getCurveTangent(reference[0].CurveTrf, 0);
                barRun = CurveUtils.getCurveTangent(bar[0].CurveTrf, 0);
            }
            if (referenceRun.DotProduct(barRun) >= 0)
                return false;
            bar = IntersectionInfoUtils.GetReversedCurves(bar);
            return true;
        }

        /// <summary>Each curve as the host accepts it for a bar (it may split one curve into several); null when one is refused.</summary>
        public static List<IntersectionInfo> GetAproximatedCurves(RebarCurvesData data, List<IntersectionInfo> loop)
        {
            List<IntersectionInfo> result = new List<IntersectionInfo>();
            foreach (IntersectionInfo info in loop)
            {
                if (data.AddBarGeometry(new List<Curve> { info.CurveTrf }) != RebarFreeFormValidationResult.Success)
                    return null;
                IList<Curve> accepted = data.GetAddedBarGeometry(0);
                data.ClearAllAddedBarGeometry();
                foreach (Curve curve in accepted)
                {
                    IntersectionInfo copy = new IntersectionInfo(info);
                    copy.CurveTrf = curve;
                    result.Add(copy);
                }
            }
            return result;
        }

        /// <summary>
        /// Whether the untrimmed distribution path passes through more than one of the loops the
        /// plane cut (a loop is passed through when the path's point in the plane lies within its
        /// extent); those loops, and the main loop's place among them.
        /// </summary>
        public static bool MultiplePathIntersections(Plane cuttingPlane, List<Curve> untrimmedPath, List<List<IntersectionInfo>> loops, int mainIndex,
                                                     out List<int> resolveCurvesIdx, out int resolveIdx)
        {
            resolveCurvesIdx = new List<int> { mainIndex };
            resolveIdx = 0;
            XYZ pathPoint = null;
            foreach (Curve curve in untrimmedPath)
            {
                double start = (curve.GetEndPoint(0) - cuttingPlane.Origin).DotProduct(cuttingPlane.Normal);
                double end = (curve.GetEndPoint(1) - cuttingPlane.Origin).DotProduct(cuttingPlane.Normal);
                if (start * end <= 0 && !DoubleUtils.AreEqual(start, end))
                {
                    pathPoint = curve.Evaluate(start / (start - end), true);
                    break;
                }
            }
            if (pathPoint == null)
                return false;
            resolveCurvesIdx = Enumerable.Range(0, loops.Count).Where(i => Contains(loops[i], pathPoint)).ToList();
            if (!resolveCurvesIdx.Contains(mainIndex))
                resolveCurvesIdx.Insert(0, mainIndex);
            resolveIdx = resolveCurvesIdx.IndexOf(mainIndex);
            return resolveCurvesIdx.Count > 1;
        }

        private static bool Contains(List<IntersectionInfo> loop, XYZ point)
        {
            BoundingBox box = new BoundingBox();
            foreach (IntersectionInfo info in loop)
                foreach (XYZ p in info.CurveTrf.Tessellate())
                    box.AddPoint(p);
            XYZ slack = new XYZ(DoubleUtils.drawTolerance, DoubleUtils.drawTolerance, DoubleUtils.drawTolerance);
            return GeomUtils.isSmallerOrEqualThen(box.Min - slack, point) && GeomUtils.isSmallerOrEqualThen(point, box.Max + slack);
        }

        /// <summary>
        /// One closed bar from several loops: from the main loop, each loop's end is joined by a
        /// straight curve to the nearest start of the loops left, and the last end to the first start.
        /// </summary>
        public static bool StitchMultipleLoops(RebarCurvesData data, ref BarData barData, List<List<IntersectionInfo>> loops, int mainIndex)
        {
            if (mainIndex < 0 || mainIndex >= loops.Count)
                return false;
            List<List<IntersectionInfo>> left = loops.Where((l, i) => i != mainIndex && l.Count > 0).ToList();
            List<IntersectionInfo> stitched = new List<IntersectionInfo>(loops[mainIndex]);
            while (left.Count > 0)
            {
                XYZ end = stitched[stitched.Count - 1].CurveTrf.GetEndPoint(1);
                List<IntersectionInfo> next = left.OrderBy(l => l[0].CurveTrf.GetEndPoint(0).DistanceTo(end)).First();
                left.Remove(next);
                if (!Join(stitched, next[0]))
                    return false;
                stitched.AddRange(next);
            }
            return StitchSingleLoop(data, ref barData, stitched);
        }

        /// <summary>Closes the bar with a straight curve from its end to its start (a closed bar stays as it is).</summary>
        public static bool StitchSingleLoop(RebarCurvesData data, ref BarData barData, List<IntersectionInfo> segments)
        {
            if (segments == null || segments.Count == 0)
                return false;
            List<IntersectionInfo> closed = new List<IntersectionInfo>(segments);
            if (!isClosedLoop(closed) && !Join(closed, closed[0]))
                return false;
            if (data.AddBarGeometry(IntersectionInfoUtils.GetCurves(closed)) != RebarFreeFormValidationResult.Success)
                return false;
            data.ClearAllAddedBarGeometry();
            barData.barSegments = closed;
            return true;
        }

        /// <summary>Adds a straight curve from the chain's end to the start of the next piece, on the faces of the pieces it joins.</summary>
        private static bool Join(List<IntersectionInfo> chain, IntersectionInfo next)
        {
            XYZ end = chain[chain.Count - 1].CurveTrf.GetEndPoint(1), start = next.CurveTrf.GetEndPoint(0);
            if (end.IsAlmostEqualTo(start, DoubleUtils.drawTolerance))
                return true;
            if (end.DistanceTo(start) < DoubleUtils.ShortCurveLenghtTollerance)
                return false;
            chain.Add(new IntersectionInfo(chain[chain.Count - 1].FirstFace, next.FirstFace, Line.CreateBound(end, start)));
            return true;
        }

        /// <summary>Where the straight ray from the bar's end first meets another of its curves, and that curve's index.</summary>
        public static bool FindSelfIntersection(List<IntersectionInfo> bar, int iEnd, Curve ray, bool skipEndCurve, out XYZ point, out int index)
        {
            point = null;
            index = -1;
            int endIndex = iEnd == 0 ? 0 : bar.Count - 1;
            XYZ origin = ray.GetEndPoint(0);
            double best = double.MaxValue;
            for (int i = 0; i < bar.Count; i++)
            {
                if (skipEndCurve && i == endIndex)
                    continue;
                CurveIntersectResult result;
                try { result = ray.Intersect(bar[i].CurveTrf, CurveIntersectResultOption.Detailed); }
                catch { continue; }
                if (result.Result != SetComparisonResult.Overlap)
                    continue;
                foreach (CurveOverlapPoint overlap in result.GetOverlaps())
                {
                    double distance = overlap.Point.DistanceTo(origin);
                    if (distance > DoubleUtils.drawTolerance && distance < best)
                    {
                        best = distance;
                        point = overlap.Point;
                        index = i;
                    }
                }
            }
            return point != null;
        }

        /// <summary>Runs the straight end curve on to the point.</summary>
        public static bool DoExtend(List<IntersectionInfo> bar, Curve endCurve, XYZ point, int iEnd, double barDiam, ref int index)
        {
            if (!(endCurve is Line))
                return false;
            int endIndex = iEnd == 0 ? 0 : bar.Count - 1;
            XYZ fixedEnd = endCurve.GetEndPoint(1 - iEnd);
            if (fixedEnd.DistanceTo(point) < DoubleUtils.ShortCurveLenghtTollerance)
                return false;
            IntersectionInfo extended = new IntersectionInfo(bar[endIndex]);
            extended.CurveTrf = iEnd == 0 ? Line.CreateBound(point, fixedEnd) : Line.CreateBound(fixedEnd, point);
            bar[endIndex] = extended;
            return true;
        }

        /// <summary>Drops the curves beyond the one with the index at the bar end (before it at the start, after it at the end).</summary>
        public static void RemoveToIdx(List<IntersectionInfo> bar, int index, int iEnd)
        {
            if (index < 0 || index >= bar.Count)
                return;
            if (iEnd == 0)
                bar.RemoveRange(0, index);
            else
                bar.RemoveRange(index + 1, bar.Count - index - 1);
        }

        /// <summary>Cuts the end curve back to the point.</summary>
        public static bool DoTrim(List<IntersectionInfo> bar, Curve endCurve, XYZ point, int iEnd, double barDiam)
        {
            int endIndex = iEnd == 0 ? 0 : bar.Count - 1;
            double parameter;
            if (!GeomUtils.IsOnCurve(point, endCurve, out parameter))
                return false;
            Curve trimmed = endCurve.Clone();
            double raw = endCurve.ComputeRawParameter(parameter);
            if (iEnd == 0) trimmed.MakeBound(raw, endCurve.GetEndParameter(1));
            else trimmed.MakeBound(endCurve.GetEndParameter(0), raw);
            if (trimmed.Length < DoubleUtils.ShortCurveLenghtTollerance)
                return false;
            IntersectionInfo cut = new IntersectionInfo(bar[endIndex]);
            cut.CurveTrf = trimmed;
            bar[endIndex] = cut;
            return true;
        }

        /// <summary>A stirrup is convex when it turns the same way at every corner.</summary>
        public static bool IsStirrupConvex(List<IntersectionInfo> bar)
        {
            XYZ turn = null;
            for (int i = 0; i + 1 < bar.Count; i++)
            {
                XYZ cross = CurveUtils.getCurveTangent(bar[i].CurveTrf, 1).CrossProduct(CurveUtils.getCurveTangent(bar[i + 1].CurveTrf, 0));
                if (cross.IsZeroLength())
                    continue;
                if (turn != null && turn.DotProduct(cross) < 0)
                    return false;
                turn = turn ?? cross;
            }
            return true;
        }
    }
}
