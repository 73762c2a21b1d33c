/*
 * Decides whether issue creation is offered for the active view. 2D views are unsupported
 * outright. A 3D view is enabled only when the published-view checker finds it among the published
 * viewables for the model's project and version.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Implementation of the <see cref="ICreateIssueStatusChecker"/> interface.
/// </summary>
public class CreateIssueStatusChecker : ICreateIssueStatusChecker
{
    private readonly IPublishedViewChecker _publishedViewChecker;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="publishedViewChecker"></param>
    public CreateIssueStatusChecker(IPublishedViewChecker publishedViewChecker)
    {
        Check.IsNotNull(publishedViewChecker, nameof(publishedViewChecker));

        _publishedViewChecker = publishedViewChecker;
    }

    /// <inheritdoc/>
    public async Task<CreateIssueStatus> GetCreateIssueStatus(string activeViewUniqueId, bool activeViewIs3D, IssueModelProps activeModelProps, CancellationToken ct)
    {
        // The 2D test runs before any lookup, so 2D views never reach the published-view checker.
        if (!activeViewIs3D)
        {
            return CreateIssueStatus.Unsupported_2D;
        }

        // Only the first and third tuple items, the project id and version URN, are needed here.
        var (projectId, _, versionUrn, _, _, _) = DocsDataHelper.GetDocsData(activeModelProps);

        ct.ThrowIfCancellationRequested();

        var isActiveViewPublished = await _publishedViewChecker.IsViewPublished(activeViewUniqueId, projectId, versionUrn, ct).ConfigureAwait(false);

        return isActiveViewPublished ? CreateIssueStatus.Enabled : CreateIssueStatus.ViewNotPublished;
    }
}
