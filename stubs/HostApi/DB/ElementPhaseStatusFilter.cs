// Stand-in for the CAD host's data-model API: ElementPhaseStatusFilter, elements whose status in a phase is one of the given ones.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementPhaseStatusFilter : ElementFilter
    {
        private readonly ElementId m_phaseId;
        private readonly HashSet<ElementOnPhaseStatus> m_statuses;

        public ElementPhaseStatusFilter(ElementId phaseId, ICollection<ElementOnPhaseStatus> phaseStatuses)
        {
            m_phaseId = phaseId;
            m_statuses = new HashSet<ElementOnPhaseStatus>(phaseStatuses);
        }

        public override bool PassesFilter(Element element) => m_statuses.Contains(element.GetPhaseStatus(m_phaseId));
    }
}
