/*
 * Computes the create-issue status from the active view id, its 3D flag and the optional active
 * model properties; the check can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public interface ICreateIssueStatusChecker
{
    Task<CreateIssueStatus> GetCreateIssueStatus(string? activeViewUniqueId, bool activeViewIs3D, IssueModelProps? activeModelProps, CancellationToken ct);
}
