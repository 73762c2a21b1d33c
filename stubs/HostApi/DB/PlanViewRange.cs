// Stand-in for the CAD host's data-model API: PlanViewRange, the offsets of a plan view's range planes from their levels.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class PlanViewRange : APIObject
    {
        // The host's defaults for a floor plan, in feet.
        private readonly Dictionary<PlanViewPlane, double> m_offsets = new Dictionary<PlanViewPlane, double>
        {
            [PlanViewPlane.TopClipPlane] = 7.5, [PlanViewPlane.CutPlane] = 4.0, [PlanViewPlane.BottomClipPlane] = 0.0,
            [PlanViewPlane.UnderlayBottom] = 0.0, [PlanViewPlane.ViewDepthPlane] = 0.0
        };

        public double GetOffset(PlanViewPlane plane) => m_offsets[plane];

        public void SetOffset(PlanViewPlane plane, double offset) => m_offsets[plane] = offset;

        private readonly Dictionary<PlanViewPlane, ElementId> m_levels = new Dictionary<PlanViewPlane, ElementId>();

        /// <summary>The level a plane is offset from (the invalid id when unset).</summary>
        public ElementId GetLevelId(PlanViewPlane plane) => m_levels.TryGetValue(plane, out var id) ? id : ElementId.InvalidElementId;

        public void SetLevelId(PlanViewPlane plane, ElementId levelId) => m_levels[plane] = levelId;
    }
}
