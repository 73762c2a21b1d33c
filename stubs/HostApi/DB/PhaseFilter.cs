// Stand-in for the CAD host's data-model API: PhaseFilter, how a view shows each phase status.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class PhaseFilter : Element
    {
        private readonly Dictionary<ElementOnPhaseStatus, PhaseStatusPresentation> m_presentations =
            new Dictionary<ElementOnPhaseStatus, PhaseStatusPresentation>();

        /// <summary>How the status is shown; by category unless set.</summary>
        public PhaseStatusPresentation GetPhaseStatusPresentation(ElementOnPhaseStatus status) =>
            m_presentations.TryGetValue(status, out var presentation) ? presentation : PhaseStatusPresentation.ShowByCategory;

        public void SetPhaseStatusPresentation(ElementOnPhaseStatus status, PhaseStatusPresentation presentation) =>
            m_presentations[status] = presentation;
    }
}
