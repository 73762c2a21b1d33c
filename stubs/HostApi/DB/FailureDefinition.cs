// Stand-in for the CAD host's data-model API: FailureDefinition, a kind of failure registered for the session.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureDefinition
    {
        private static readonly Dictionary<FailureDefinitionId, FailureDefinition> s_registry = new Dictionary<FailureDefinitionId, FailureDefinition>();

        private FailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            Id = id;
            Severity = severity;
            Description = messageString;
        }

        public FailureDefinitionId Id { get; }

        public FailureSeverity Severity { get; }

        public string Description { get; }

        /// <summary>Each id may be registered once a session.</summary>
        public static FailureDefinition CreateFailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            if (id == null || s_registry.ContainsKey(id))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The failure definition id is null or already registered.", "id");
            }
            // This stub registers at any time; the host application accepts new failure
            // definitions only while it is starting up.
            return s_registry[id] = new FailureDefinition(id, severity, messageString);
        }

        public System.Collections.Generic.Dictionary<FailureResolutionType, string> Resolutions { get; } = new System.Collections.Generic.Dictionary<FailureResolutionType, string>();

        public FailureDefinition AddResolutionType(FailureResolutionType type, string caption, System.Type classOfResolution)
        {
            // The resolution class is ignored here and only the caption is kept.
            Resolutions[type] = caption;
            return this;
        }

        internal static FailureDefinition Find(FailureDefinitionId id) => id != null && s_registry.TryGetValue(id, out FailureDefinition definition) ? definition : null;
    }
}
