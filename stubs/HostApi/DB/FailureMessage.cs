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
    }
}
