// Stand-in for the CAD host's data-model API: RebarConstraint, what one handle of a rebar is held to and how.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarConstraint : APIObject
    {
        private RebarConstrainedHandle m_handle;
        private readonly RebarConstraintType m_type;
        private readonly Element m_target;
        private readonly TargetRebarConstraintType m_targetType;
        private List<ConstraintToRebarEdgeProperties> m_edges = new List<ConstraintToRebarEdgeProperties>();
        private bool m_bind, m_clearSpacing;
        private double m_distance, m_customDistance;

        /// <summary>A constraint of the handle to the target element (the stand-in's way to constrain a rebar).</summary>
        public RebarConstraint(RebarConstrainedHandle handle, RebarConstraintType constraintType, Element target,
                               TargetRebarConstraintType targetRebarConstraintType = TargetRebarConstraintType.RebarPlane)
        {
            m_handle = handle;
            m_type = constraintType;
            m_target = target;
            m_targetType = targetRebarConstraintType;
        }

        public static RebarConstraint CreateConstraintToRebarEdge(RebarConstrainedHandle handle, IList<ConstraintToRebarEdgeProperties> edges) =>
            new RebarConstraint(handle, RebarConstraintType.ToOtherRebar, edges.FirstOrDefault()?.TargetRebar, TargetRebarConstraintType.Edge)
            {
                m_edges = edges.ToList()
            };

        internal RebarConstraint Copy(RebarConstrainedHandle handle = null)
        {
            var copy = (RebarConstraint)MemberwiseClone();
            copy.m_handle = handle ?? m_handle;
            copy.m_edges = m_edges.ToList();
            return copy;
        }

        public RebarConstrainedHandle GetRebarConstrainedHandle() => m_handle;

        public RebarConstraintType GetConstraintType() => m_type;

        public bool IsToOtherRebar() => m_type == RebarConstraintType.ToOtherRebar;

        public bool IsToCover() => m_type == RebarConstraintType.ToCover;

        public bool IsFixedDistanceToHostFace() => m_type == RebarConstraintType.FixedDistanceToHostFace;

        public bool IsToHostFaceOrCover() => IsToCover() || IsFixedDistanceToHostFace();

        public bool IsToSurface() => m_type == RebarConstraintType.ToSurface;

        public int NumberOfTargets => m_target == null ? 0 : 1;

        public Element GetTargetElement() => m_target;

        public Element GetTargetElement(int targetIndex) => m_target;

        public TargetRebarConstraintType GetTargetRebarConstraintType() => m_targetType;

        public bool TargetIsBarBend() => m_targetType == TargetRebarConstraintType.BarBend;

        public bool TargetIsHookBend() => m_targetType == TargetRebarConstraintType.HookBend;

        public bool TargetRebarConstraintTypeIsEdge() => m_targetType == TargetRebarConstraintType.Edge || m_targetType == TargetRebarConstraintType.OppositeEdgeOffset;

        public int GetTargetRebarEdgeNumber() => m_edges.FirstOrDefault()?.GetTargetRebarEdge().TargetEdgeIndex ?? 0;

        public IList<ConstraintToRebarEdgeProperties> GetConstraintToRebarEdgeProperties() => m_edges.ToList();

        public bool ConstrainsRebarEnds() => m_handle.GetHandleType() == RebarHandleType.StartOfBar || m_handle.GetHandleType() == RebarHandleType.EndOfBar;

        public bool IsBindingHandleWithTarget() => m_bind;

        public void SetToBindHandleWithTarget(bool bind) => m_bind = bind;

        public bool IsUsingClearBarSpacing() => m_clearSpacing;

        public void SetToUseClearBarSpacing(bool useClearBarSpacing) => m_clearSpacing = useClearBarSpacing;

        public double GetDistanceToTargetRebar() => m_distance;

        public void SetDistanceToTargetRebar(double distance) => m_distance = distance;

        public double GetDistanceToTargetCover() => m_distance;

        public void SetDistanceToTargetCover(double distance) => m_distance = distance;

        public double GetDistanceToTargetHostFace() => m_distance;

        public void SetDistanceToTargetHostFace(double distance) => m_distance = distance;

        public double GetDistanceToCustomTarget() => m_customDistance;

        public void SetDistanceToCustomTarget(double distance) => m_customDistance = distance;

        /// <summary>The cover type the target face takes; the stand-in's hosts have none.</summary>
        public RebarCoverType GetTargetCoverType(int targetIndex) => null;

        public RebarConstraintTargetHostFaceType GetRebarConstraintTargetHostFaceType(int targetIndex) => RebarConstraintTargetHostFaceType.FaceWithTagId;

        public Reference GetTargetHostFaceReference(int targetIndex) => new Reference(m_target);

        public GeometryObject GetTargetHostFaceAndTransform(int targetIndex, Transform transform) =>
            throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The stand-in's hosts have no face geometry.");
    }
}
