// Stand-in for the CAD host's data-model API: FailureMessage, one failure posted to a document.
namespace Autodesk.Revit.DB
{
    public class FailureMessage
    {
        public FailureMessage(FailureDefinitionId id)
        {
            if (FailureDefinition.Find(id) == null)
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The failure definition is not registered.", "id");
            }
            FailureDefinitionId = id;
        }

        public FailureDefinitionId FailureDefinitionId { get; }

        public string GetDescriptionText() => FailureDefinition.Find(FailureDefinitionId).Description;

        public FailureSeverity GetSeverity() => FailureDefinition.Find(FailureDefinitionId).Severity;

        public System.Collections.Generic.ICollection<ElementId> FailingElements { get; private set; } = new System.Collections.Generic.List<ElementId>();
        public System.Collections.Generic.ICollection<ElementId> AdditionalElements { get; private set; } = new System.Collections.Generic.List<ElementId>();
        public System.Collections.Generic.Dictionary<FailureResolutionType, FailureResolution> Resolutions { get; } = new System.Collections.Generic.Dictionary<FailureResolutionType, FailureResolution>();

        public FailureMessage SetFailingElements(System.Collections.Generic.ICollection<ElementId> ids)
        {
            FailingElements = new System.Collections.Generic.List<ElementId>(ids);
            return this;
        }

        public FailureMessage SetAdditionalElements(System.Collections.Generic.ICollection<ElementId> ids)
        {
            AdditionalElements = new System.Collections.Generic.List<ElementId>(ids);
            return this;
        }

        public FailureMessage AddResolution(FailureResolutionType type, FailureResolution resolution)
        {
            // Any type is accepted and replaces an earlier one; the host throws unless the
            // definition declared the type with AddResolutionType.
            Resolutions[type] = resolution;
            return this;
        }

        public FailureMessage SetFailingElement(ElementId id) => SetFailingElements(new System.Collections.Generic.List<ElementId> { id });
    }
}
