// Stand-in for the CAD host's data-model API: ExternalResourceReferenceUpdatedDataForWorksharing, a new reference or the failure why there is none.
namespace Autodesk.Revit.DB
{
    public class ExternalResourceReferenceUpdatedDataForWorksharing : APIObject
    {
        public ExternalResourceReferenceUpdatedDataForWorksharing(ExternalResourceReference reference) => Reference = reference;

        public ExternalResourceReferenceUpdatedDataForWorksharing(FailureDefinitionId failureId) => FailureId = failureId;

        public ExternalResourceReference Reference { get; }

        public FailureDefinitionId FailureId { get; }
    }
}
