/*
 * Creates a 3D issue remotely through the Forge client, then uploads the snapshot image to the new
 * issue. The pushpin is built from the picked element's unique id and global point, plus the
 * context's docs URNs, version and view details. A failed snapshot upload is not fatal: it is
 * logged and reported as a message alongside the issue id.
 */
using Autodesk.Extensions.Logging;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Localization;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// This is the real implementation of IssueCreator
/// </summary>
public class IssueCreator : IIssueCreator
{
    private readonly IForgeClient _forgeClientProxy;
    private readonly ILogger<IssueCreator> _logger;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="forgeClientProxy"></param>
    /// <param name="logger"></param>
    public IssueCreator(IForgeClient forgeClientProxy, ILogger<IssueCreator> logger)
    {
        Check.IsNotNull(forgeClientProxy, nameof(forgeClientProxy));
        Check.IsNotNull(logger, nameof(logger));

        _forgeClientProxy = forgeClientProxy;
        _logger = logger;
    }

    /// <inheritdoc/>
    public async Task<(Guid IssueId, string? Message)> Create3DIssue(ICreateIssue3DContext context, AccNewIssueAttributes newIssueAttributes, CancellationToken ct)
    {
        Check.IsNotNull(context, nameof(context));

        // Failures here propagate to the caller, because no issue id exists yet and there is
        // nothing partial to report.
        var issueId = await _forgeClientProxy.CreateIssue(
            context.PickedDocsRegion,
            context.PickedProject,
            new AccIssuePushpin(
                context.PickedReference.ElementUniqueId,
                context.PickedDocsLineageUrn,
                context.PickedDocsVersionUrn,
                context.PickedDocsVersion,
                context.PickedViewUniqueId,
                context.PickedViewableGuid,
                context.PickedViewName,
                context.PickedReference.GlobalX, context.PickedReference.GlobalY, context.PickedReference.GlobalZ,
                true),
            context.Camera,
            newIssueAttributes,
            ct).ConfigureAwait(false);

        try
        {
            await _forgeClientProxy.UploadIssueSnapshot(context.PickedProject, issueId, context.SnapshotImage, ct).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // The issue already exists at this point, so its id is still returned, paired with a
            // notice instead of an exception. The sequencer passes that message on to the
            // new-issue view.
            _logger.WithCallSite().LogException("Failure during UploadIssueSnapshot", ex);
            return (issueId, AddinResources.IssueCreationSucceededButSnapshotUploadFailed);
        }

        // A null message signals that both creation and snapshot upload succeeded.
        return (issueId, null);
    }
}
