using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FreeFormRebar
{
    /// <summary>
    /// The bars a server computed, as they are trimmed or extended to their constraints.
    /// </summary>
    public class RebarCurveContainer
    {
        public RebarCurveContainer(RebarTrimExtendData data)
        {
            RebarUpdateCurvesData updateData = data.GetRebarUpdateCurvesData();
            Rebar rebar = updateData.GetDocument().GetElement(updateData.GetRebarId()) as Rebar;
            RebarBarType barType = rebar == null ? null : rebar.Document.GetElement(rebar.GetTypeId()) as RebarBarType;
            BendingRadius = updateData.GetBendingRadius();
            for (int i = 0; i < updateData.GetNumberOfBars(); i++)
            {
                BarCurves.Add(new TrimExtendBarInfo
                {
                    Bar = updateData.GetBarGeometry(i).ToList(),
                    Status = TrimExtendBarStatus.NoneResolved,
                    barDiameter = barType == null ? 0 : barType.BarModelDiameter
                });
            }
        }

        public List<TrimExtendBarInfo> BarCurves { get; } = new List<TrimExtendBarInfo>();

        public double BendingRadius { get; }

        /// <summary>Hands the bars as they are now to the host.</summary>
        public void FillCurveContainerWithCurves(RebarTrimExtendData data)
        {
            foreach (TrimExtendBarInfo bar in BarCurves)
                data.AddBarGeometry(bar.Bar);
        }

        /// <summary>
        /// Runs every bar the other way when the first bar's start lies nearer the end of the bar
        /// the set had before than its start, so a mirrored set keeps its bars' direction.
        /// Returns whether the bars were turned.
        /// </summary>
        public bool FlipCurveDirectionForMirror(RebarConstraintFinder finder, IList<Curve> oldBar)
        {
            if (oldBar == null || oldBar.Count == 0 || BarCurves.Count == 0 || BarCurves[0].Bar.Count == 0)
                return false;
            XYZ start = BarCurves[0].Bar[0].GetEndPoint(0);
            if (start.DistanceTo(oldBar[oldBar.Count - 1].GetEndPoint(1)) >= start.DistanceTo(oldBar[0].GetEndPoint(0)))
                return false;
            foreach (TrimExtendBarInfo bar in BarCurves)
                bar.Bar = bar.Bar.Reverse().Select(c => c.CreateReversed()).ToList();
            return true;
        }
    }
}
