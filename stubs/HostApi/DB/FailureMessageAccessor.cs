// Stand-in for the CAD host's data-model API: FailureMessageAccessor, one failure posted during a transaction.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureMessageAccessor : APIObject
    {
        private readonly string m_description, m_defaultResolution;
        private readonly FailureSeverity m_severity;
        private readonly ICollection<ElementId> m_failing, m_additional;

        /// <summary>
        /// The host has no public constructor for accessors and hands them out only during failure
        /// processing; here a non-null defaultResolution is what makes HasResolutions true.
        /// </summary>
        public FailureMessageAccessor(string description, FailureSeverity severity, ICollection<ElementId> failingIds,
            ICollection<ElementId> additionalIds = null, string defaultResolution = null)
        {
            m_description = description;
            m_severity = severity;
            m_failing = failingIds ?? new List<ElementId>();
            m_additional = additionalIds ?? new List<ElementId>();
            m_defaultResolution = defaultResolution;
        }

        public string GetDescriptionText() => m_description;

        public FailureSeverity GetSeverity() => m_severity;

        public bool HasResolutions() => m_defaultResolution != null;

        public string GetDefaultResolutionCaption() => m_defaultResolution ??
            throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The failure has no resolution.");

        public ICollection<ElementId> GetFailingElementIds() => m_failing;

        public ICollection<ElementId> GetAdditionalElementIds() => m_additional;
    }
}
