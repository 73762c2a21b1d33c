/*
 * Identity of a model by account, model URN and project; as a record it compares by these three
 * values, which IssuesContext equality relies on.
 */
using Autodesk.Revit.Issues.Management.DesktopConnector;
using Autodesk.Revit.Issues.Management.Forge;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public record PermanentId
    {
        public PermanentId(string accountId, string modelUrn, string projectId)
        {
            AccountId = Ensure.IsNotNullOrWhiteSpace(accountId, nameof(accountId));
            ModelUrn = Ensure.IsNotNullOrWhiteSpace(modelUrn, nameof(modelUrn));
            ProjectId = Ensure.IsNotNullOrWhiteSpace(projectId, nameof(projectId));
        }

        public string AccountId { get; init; }
        public string ModelUrn { get; init; }
        public string ProjectId { get; init; }

        /// <summary>
        /// The triplet takes account, project, then model, unlike the constructor's order, and only
        /// account and project lose their Forge prefix.
        /// </summary>
        public PermanentIdTriplet ToTriplet()
        {
            return new PermanentIdTriplet(AccountId.StripForgePrefix(), ProjectId.StripForgePrefix(), ModelUrn);
        }
    }
}
