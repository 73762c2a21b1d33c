// Stand-in for the CAD host's data-model API: RebarCurvesData, what a rebar server hands back with a set's curves.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarCurvesData : APIObject
    {
        private readonly RebarUpdateCurvesData m_update;
        private readonly BarGeometryList m_bars = new BarGeometryList();

        public RebarCurvesData(RebarUpdateCurvesData updateData = null) => m_update = updateData ?? new RebarUpdateCurvesData();

        internal RebarConstraint NewPreferredConstraint { get; private set; }

        internal XYZ PointToDeterminePositionFromPath { get; private set; }

        internal IList<Curve> DistributionPath { get; private set; }

        internal IList<IList<Curve>> Bars => m_bars.Bars;

        public void SetNewPreferredConstraint(RebarConstraint constraint) => NewPreferredConstraint = constraint;

        public void SetPointToDeterminePositionFromPath(XYZ point) => PointToDeterminePositionFromPath = point;

        public RebarUpdateCurvesData GetRebarUpdateCurvesData() => m_update;

        public RebarFreeFormValidationResult AddBarGeometry(CurveLoop curves) => m_bars.Add(curves);

        public RebarFreeFormValidationResult AddBarGeometry(IList<Curve> curves) => m_bars.Add(curves);

        public IList<Curve> GetAddedBarGeometry(int barIndex) => m_bars.Bars[barIndex].ToList();

        public void ClearAllAddedBarGeometry() => m_bars.Bars.Clear();

        public void SetDistributionPath(IList<Curve> path) => DistributionPath = path.ToList();
    }
}
