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
        private Surface m_surface;
        private bool m_customTarget;
        private IList<Reference> m_references = new List<Reference>();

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

        public static RebarConstraint CreateConstraintToSurface(RebarConstrainedHandle handle, Surface surface) =>
            IsValidSurfaceToConstraintHandleTo(handle, surface) ? new RebarConstraint(handle, RebarConstraintType.ToSurface, null) { m_surface = surface }
            : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The handle can't be constrained to this surface.", "surface");

        /// <summary>A handle can be held to a plane that its own surface is parallel to.</summary>
        public static bool IsValidSurfaceToConstraintHandleTo(RebarConstrainedHandle handle, Surface surface) =>
            surface is Plane plane && handle.GetHandleSurface() is Plane own && own.Normal.CrossProduct(plane.Normal).IsZeroLength();

        public static RebarConstraint CreateConstraintToCustomTarget(RebarConstrainedHandle handle, double distance) =>
            new RebarConstraint(handle, RebarConstraintType.ToOtherRebar, null) { m_customTarget = true, m_customDistance = distance };

        /// <summary>A constraint to host faces or their cover, at the distance.</summary>
        public static RebarConstraint Create(RebarConstrainedHandle handle, IList<Reference> targetReferences, bool isConstraintToCover, double targetOffset) =>
            new RebarConstraint(handle, isConstraintToCover ? RebarConstraintType.ToCover : RebarConstraintType.FixedDistanceToHostFace, null)
            {
                m_references = targetReferences.ToList(),
                m_distance = targetOffset
            };

        public Surface GetSurfaceForConstraintToSurface() => m_surface;

        public bool IsToCustomTarget() => m_customTarget;

        /// <summary>Puts the handle on the other side of the target at no distance: the distance changes sign.</summary>
        public void FlipSideForClearBarSpacingZeroDistanceConstraint() => m_distance = -m_distance;

        /// <summary>From the target to the handle: the target's handle surface normal, turned toward the constrained handle's surface.</summary>
        public XYZ GetDirectionFromTargetToConstrainedHandle(bool forClearBarSpacing)
        {
            var target = m_target as Rebar;
            Plane targetPlane = target == null ? m_surface as Plane
                : new RebarConstrainedHandle(target, ((RebarHandleType)(int)m_targetType, -1)).GetHandleSurface() as Plane;
            if (targetPlane == null || m_handle.GetHandleSurface() is not Plane own) return XYZ.Zero;
            double side = own.Origin.Subtract(targetPlane.Origin).DotProduct(targetPlane.Normal);
            return side < 0 ? targetPlane.Normal.Negate() : targetPlane.Normal;
        }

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

        public int NumberOfTargets => m_references.Count > 0 ? m_references.Count : m_target == null ? 0 : 1;

        public Element GetTargetElement() => m_target;

        /// <summary>
        /// The index is ignored in this stub, so every index gives the one target the constraint
        /// was made with, whereas the host's API gives the target at that index.
        /// </summary>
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

        /// <summary>
        /// The getters for the distance to a rebar, to cover and to a host face all read this one
        /// field in this stub and check no constraint type, whereas the host's API throws
        /// InvalidOperationException when the constraint is not of the kind asked for.
        /// </summary>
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

        /// <summary>
        /// This stub always gives FaceWithTagId, whatever the index, whereas the host's API reports
        /// which face of the host the target is, such as the top, the bottom, an end or a side.
        /// </summary>
        public RebarConstraintTargetHostFaceType GetRebarConstraintTargetHostFaceType(int targetIndex) => RebarConstraintTargetHostFaceType.FaceWithTagId;

        public Reference GetTargetHostFaceReference(int targetIndex) => targetIndex < m_references.Count ? m_references[targetIndex] : new Reference(m_target);

        /// <summary>The host face the target reference names; the stand-in's faces are where the model has them, so the transform stays as it is.</summary>
        public Face GetTargetHostFaceAndTransform(int targetIndex, Transform transform) =>
            GetTargetHostFaceReference(targetIndex)?.GeometryObject as Face
            ?? throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The target is not a host face.");

        public int GetCustomHandleTag() => m_handle.GetCustomHandleTag();

        /// <summary>The stand-in's constraints hold host faces, never host edges.</summary>
        public bool IsToHostEdge() => false;

        public bool IsToHostEdgeCover() => false;

        public double GetDistanceToTargetHostEdge() => m_distance;

        public double GetDistanceToTargetHostEdgeCover() => m_distance;

        public RebarCoverType GetTargetCoverTypeForToHostEdgeConstraint(int targetIndex, int faceIndex) => null;

        public TargetHostEdgeAndTransform GetTargetHostEdgeAndTransform(int targetIndex) =>
            throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The constraint is not to a host edge.");

        public Reference GetTargetHostFaceReferenceForEdgeConstraint(int targetIndex, int faceIndex) =>
            throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The constraint is not to a host edge.");

        /// <summary>A reference can be a constraint's target when it names a face of an element of the document.</summary>
        public static bool IsReferenceAValidFaceForConstraint(Document document, Reference reference) =>
            reference?.GeometryObject is Face && document?.GetElement(reference.ElementId) != null;
    }
}
