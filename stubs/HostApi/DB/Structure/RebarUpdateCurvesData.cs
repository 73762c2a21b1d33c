// Stand-in for the CAD host's data-model API: RebarUpdateCurvesData, what the host hands a rebar server to update a set's curves.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarUpdateCurvesData : APIObject
    {
        internal RebarTerminationOrientation[] TerminationOrientations { get; } = new RebarTerminationOrientation[2];

        private readonly Dictionary<(int End, int Bar), XYZ> m_terminationNormals = new Dictionary<(int, int), XYZ>();

        /// <summary>What the host hands the server (the stand-in's host and tests fill it).</summary>
        public RebarUpdateCurvesData(Document document = null, ElementId rebarId = null)
        {
            Document = document;
            RebarId = rebarId ?? ElementId.InvalidElementId;
            var rebar = document?.GetElement(RebarId) as Rebar;
            if (rebar == null) return;
            var barType = document.GetElement(rebar.GetTypeId()) as RebarBarType;
            BarModelDiameter = barType?.BarModelDiameter ?? 0;
            BendingRadius = (barType?.StandardBendDiameter ?? 0) / 2;
            LayoutRule = rebar.LayoutRule;
            Spacing = rebar.GetSpacingsBetweenBars().FirstOrDefault();
            HostId = rebar.GetHostId();
            foreach (RebarConstrainedHandle handle in rebar.GetRebarConstraintsManager().GetAllConstrainedHandles())
            {
                RebarConstraint constraint = rebar.GetRebarConstraintsManager().GetCurrentConstraintOnHandle(handle);
                if (handle.IsCustomHandle()) CustomConstraints.Add(constraint);
                else if (handle.GetHandleType() == RebarHandleType.StartOfBar) StartConstraint = constraint;
                else if (handle.GetHandleType() == RebarHandleType.EndOfBar) EndConstraint = constraint;
            }
        }

        internal Document Document { get; }
        internal ElementId RebarId { get; }
        internal ElementId HostId { get; set; } = ElementId.InvalidElementId;
        internal double BarModelDiameter { get; set; }
        internal double BendingRadius { get; set; }
        internal RebarLayoutRule LayoutRule { get; set; }
        /// <summary>
        /// The constructor never reads the attachment type or the rebar style from the set, so both
        /// keep their defaults unless set directly, whereas the host reports the set's own values.
        /// </summary>
        internal StirrupTieAttachmentType AttachmentType { get; set; }
        internal RebarStyle RebarStyle { get; set; }
        internal List<RebarConstraint> CustomConstraints { get; } = new List<RebarConstraint>();
        internal RebarConstraint StartConstraint { get; set; }
        internal RebarConstraint EndConstraint { get; set; }
        internal List<int> ChangedCustomHandles { get; } = new List<int>();

        /// <summary>The bars the set had before (the stand-in's host fills them from the set's last result).</summary>
        public List<IList<Curve>> Bars { get; } = new List<IList<Curve>>();

        public int BarsNumber { get; set; }

        public double Spacing { get; set; }

        public string ErrorMessage { get; set; } = "";

        public bool AreOrientationOptionsChanged { get; internal set; }
        public bool AreWorkshopInstructionsChanged { get; set; }
        public bool CycleCounterChanged { get; set; }
        public bool StartConstraintLostTargets { get; set; }
        public bool EndConstraintLostTargets { get; set; }
        public bool HostMirrored { get; set; }
        public bool IsAttachmentTypeChanged { get; set; }
        public bool IsBarsNumberChanged { get; set; }
        public bool IsBendingRadiusChanged { get; set; }
        public bool IsStartConstraintChanged { get; set; }
        public bool IsEndConstraintChanged { get; set; }
        public bool IsLayoutChanged { get; set; }
        public bool IsReversed { get; set; }
        public bool IsSpacingChanged { get; set; }
        public bool IsStyleChanged { get; set; }

        public void SetTerminationOrientation(int barEnd, RebarTerminationOrientation orientation) => TerminationOrientations[barEnd] = orientation;

        internal double[] TerminationRotationAngles { get; } = new double[2];

        public void SetTerminationRotationAngle(int barEnd, double angle) => TerminationRotationAngles[barEnd] = angle;

        /// <summary>How many times the user cycled the stirrup's start corner.</summary>
        private int m_cycleCounter;

        public int GetCycleCounter() => m_cycleCounter;

        public void SetCycleCounter(int counter) => m_cycleCounter = counter;

        public Document GetDocument() => Document;
        public ElementId GetRebarId() => RebarId;
        public ElementId GetHostId() => HostId;
        public double GetBarModelDiameter() => BarModelDiameter;
        public double GetBendingRadius() => BendingRadius;
        public StirrupTieAttachmentType GetAttachmentType() => AttachmentType;
        public RebarStyle GetRebarStyle() => RebarStyle;
        public RebarLayoutRule GetLayoutRule() => LayoutRule;
        public int GetBarsNumber() => BarsNumber;
        public int GetNumberOfBars() => Bars.Count;
        public IList<Curve> GetBarGeometry(int barIndex) => Bars[barIndex].ToList();
        public IList<RebarConstraint> GetCustomConstraints() => CustomConstraints.ToList();
        public RebarConstraint GetStartConstraint() => StartConstraint;
        public RebarConstraint GetEndConstraint() => EndConstraint;
        public IList<int> GetChangedCustomHandles() => ChangedCustomHandles.ToList();

        public XYZ GetTerminationPlaneNormalForBarIdx(int end, int barIndex) =>
            m_terminationNormals.TryGetValue((end, barIndex), out XYZ normal) ? normal : XYZ.Zero;

        public void SetTerminationPlaneNormalForBarIdx(int end, int barIndex, XYZ normal) => m_terminationNormals[(end, barIndex)] = normal;
    }
}
