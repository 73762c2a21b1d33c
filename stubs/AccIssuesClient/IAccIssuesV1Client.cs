// Stand-in for the vendor's generated issues client (v1): IAccIssuesV1Client, the issue calls made by the add-in.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AccIssuesV1.Generated.Client
{
    public interface IAccIssuesV1Client
    {
        /// <summary>POST projects/{projectId}/issues in the region's data centre.</summary>
        Task<IssueResponseDefinition> AddIssueAsync(string region, Guid projectId, CreateIssueMinimalDefinition body, string viewName, CancellationToken cancellationToken);

        /// <summary>PATCH projects/{projectId}/issues/{issueId}: changes the given attributes.</summary>
        Task<IssueResponseDefinition> PatchIssueAsync(Guid projectId, Guid issueId, UpdateIssueDefinition body, CancellationToken cancellationToken);
    }
}
