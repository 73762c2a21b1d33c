// Stand-in for the CAD host's data-model API: RebarConstraintsManager, a rebar's handles and the constraints on them.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarConstraintsManager : APIObject
    {
        private readonly Rebar m_rebar;

        internal RebarConstraintsManager(Rebar rebar) => m_rebar = rebar;

        public Rebar GetRebar() => m_rebar;

        /// <summary>Gives the rebar a handle (the stand-in's way to do what the host's rebar servers do).</summary>
        public RebarConstrainedHandle AddHandle(RebarHandleType handleType, int customHandleTag = -1)
        {
            m_rebar.Change(s => s.Handles.Add((handleType, customHandleTag)));
            return new RebarConstrainedHandle(m_rebar, (handleType, customHandleTag));
        }

        public IList<RebarConstrainedHandle> GetAllHandles() => m_rebar.m_state.Handles.Select(k => new RebarConstrainedHandle(m_rebar, k)).ToList();

        public IList<RebarConstrainedHandle> GetAllConstrainedHandles() =>
            GetAllHandles().Where(h => m_rebar.m_state.Constraints.ContainsKey(h.Key)).ToList();

        public RebarConstraint GetCurrentConstraintOnHandle(RebarConstrainedHandle handle) => handle == null ? null :
            m_rebar.m_state.Constraints.TryGetValue(handle.Key, out RebarConstraint constraint) ? constraint.Copy() : null;

        public RebarConstraint GetPreferredConstraintOnHandle(RebarConstrainedHandle handle) => GetCurrentConstraintOnHandle(handle);

        /// <summary>Puts a copy of the constraint on this rebar's handle of the same kind.</summary>
        public void SetPreferredConstraint(RebarConstraint constraint)
        {
            var key = constraint.GetRebarConstrainedHandle().Key;
            if (!m_rebar.m_state.Handles.Contains(key))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The rebar has no handle of this kind.", "constraint");
            }

            m_rebar.Change(s => s.Constraints[key] = constraint.Copy(new RebarConstrainedHandle(m_rebar, key)));
        }

        public void RemovePreferredConstraintFromHandle(RebarConstrainedHandle handle) => m_rebar.Change(s => s.Constraints.Remove(handle.Key));

        /// <summary>Holds each handle to the plane it lies in now.</summary>
        public void SetPreferredConstraintsToSurfaceForHandles(IList<RebarConstrainedHandle> handles)
        {
            foreach (RebarConstrainedHandle handle in handles)
                if (handle.GetHandleSurface() is Surface surface)
                    SetPreferredConstraint(RebarConstraint.CreateConstraintToSurface(handle, surface));
        }

        /// <summary>The stand-in's constraints hold where they are set; nothing is left to recompute.</summary>
        public void RecomputeConstraints(bool forceRecompute)
        {
        }

        /// <summary>The constraints the host would choose for the handle by itself: to the rebars around it.</summary>
        public IList<RebarConstraint> GetAutomaticConstraintCandidatesForHandle(RebarConstrainedHandle handle) =>
            m_rebar.Document == null ? new List<RebarConstraint>()
            : m_rebar.Document.Elements.OfType<Rebar>().SelectMany(r => GetConstraintCandidatesForHandle(handle, r.Id)).ToList();

        /// <summary>The constraints the handle can take to the target: to the plane and the out-of-plane extent of another rebar.</summary>
        public IList<RebarConstraint> GetConstraintCandidatesForHandle(RebarConstrainedHandle handle, ElementId targetElement)
        {
            if (m_rebar.Document?.GetElement(targetElement) is not Rebar target || target == m_rebar)
            {
                return new List<RebarConstraint>();
            }

            return target.m_state.Handles.Where(k => k.Type == RebarHandleType.RebarPlane || k.Type == RebarHandleType.OutOfPlaneExtent)
                .Select(k => new RebarConstraint(handle, RebarConstraintType.ToOtherRebar, target, (TargetRebarConstraintType)(int)k.Type)).ToList();
        }
    }
}
