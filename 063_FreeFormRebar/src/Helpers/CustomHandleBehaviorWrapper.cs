using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ReinforcementUtilities
{
    /// <summary>
    /// How one custom handle of a free-form set behaves: what it may be constrained to and how it
    /// drags. The defaults allow nothing; each server's handle kinds override what they allow.
    /// </summary>
    public abstract class CustomHandleBehaviorWrapper
    {
        /// <summary>Gives the set's custom handle with the tag its behaviour (adding the handle when the set has none with that tag).</summary>
        public static void AddCustomHandleBehavior(RebarHandlesData data, int tag, CustomHandleBehaviorWrapper behavior)
        {
            data.AddCustomHandle(tag, behavior);
        }

        public virtual void DragHandle(Rebar rebar, Transform dragTrf)
        {
        }

        public virtual XYZ GetPositiveDirectionForTargetRebarEdge(Rebar targetRebar, int barIndex, int edgeIndex)
        {
            return XYZ.Zero;
        }

        public virtual bool IsDraggable(Rebar rebar) { return false; }

        public virtual bool HandleAllowsConstraintToOtherRebarEdge() { return false; }

        public virtual bool HandleAllowsConstraintToHostEdge() { return false; }

        public virtual bool HandleAllowsConstraintToHostEdgeCover() { return false; }

        public virtual bool HandleAllowsDistanceToHostEdgeOrCover() { return false; }

        public virtual bool HandleAllowsConstraintToCustomTarget() { return false; }

        public virtual bool HandleAllowsConstraintToSurface() { return false; }

        public virtual bool HandleAllowsConstraintToHostFaceOrToCover() { return false; }
    }
}
