// Stand-in for the CAD host's data-model API: RebarTrimExtendData, what the host hands a rebar server to trim or extend a set.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarTrimExtendData : APIObject
    {
        private readonly RebarUpdateCurvesData m_update;
        private readonly BarGeometryList m_bars = new BarGeometryList();

        public RebarTrimExtendData(RebarUpdateCurvesData updateData = null) => m_update = updateData ?? new RebarUpdateCurvesData();

        internal bool RemoveSpliceErrorPosted { get; private set; }

        internal RebarConstraint StartConstraint { get; private set; }

        internal RebarConstraint EndConstraint { get; private set; }

        internal IList<IList<Curve>> Bars => m_bars.Bars;

        /// <summary>
        /// This stub only sets a flag that its own code reads; the host posts the splice-removal
        /// error through its failure handling.
        /// </summary>
        public void PostRemoveSpliceError() => RemoveSpliceErrorPosted = true;

        public RebarUpdateCurvesData GetRebarUpdateCurvesData() => m_update;

        public RebarFreeFormValidationResult AddBarGeometry(CurveLoop curves) => m_bars.Add(curves);

        public RebarFreeFormValidationResult AddBarGeometry(IList<Curve> curves) => m_bars.Add(curves);

        public IList<Curve> GetAddedBarGeometry(int barIndex) => m_bars.Bars[barIndex].ToList();

        public int GetNumberOfBarGeometry() => m_bars.Bars.Count;

        public void ClearAllAddedBarGeometry() => m_bars.Bars.Clear();

        /// <summary>Holds the bars' start to the faces (or their cover) at the offset.</summary>
        /// <returns>Whether the constraint was made (it needs target faces).</returns>
        public bool CreateStartConstraint(IList<Reference> targets, bool toCover, double offset) =>
            (StartConstraint = targets.Count == 0 ? null : MakeEndConstraint(RebarHandleType.StartOfBar, targets, toCover, offset)) != null;

        public bool CreateEndConstraint(IList<Reference> targets, bool toCover, double offset) =>
            (EndConstraint = targets.Count == 0 ? null : MakeEndConstraint(RebarHandleType.EndOfBar, targets, toCover, offset)) != null;

        private RebarConstraint MakeEndConstraint(RebarHandleType type, IList<Reference> targets, bool toCover, double offset)
        {
            var rebar = m_update.GetDocument()?.GetElement(m_update.GetRebarId()) as Rebar;
            return RebarConstraint.Create(rebar == null ? null : new RebarConstrainedHandle(rebar, (type, -1)), targets, toCover, offset);
        }
    }
}
