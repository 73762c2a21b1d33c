/*
 * Runs the whole create-issue flow started from user input. It switches the UI to picking mode and
 * runs the pick-context event through the scoped event queue. It then resolves the document's
 * model info by hash and confirms the picked view is among the published viewables. Only then does
 * it switch to creating mode and hand a combined context to the issue creator. Each early exit
 * leaves the UI in a matching state: the issues pane when the pick yields nothing, a not-published
 * notice when no viewable matches, and the new issue when creation succeeds.
 */
using Autodesk.Revit.Addin.Support;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Caching;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Localization;
using Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Implementation of the <see cref="IIssueCreationSequencer"/> interface.
/// </summary>
public class IssueCreationSequencer : IIssueCreationSequencer
{
    private readonly IIssueCreator _issueCreator;
    private readonly IIssuesModeChanger _issuesModeChanger;
    private readonly IPublishedViewChecker _publishedViewChecker;
    private readonly IScopedRevitEventQueue _scopedRevitEventQueue;
    private readonly IDocumentModelInfoMap _documentModelInfoMap;
    
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="scopedRevitEventQueue"></param>
    /// <param name="issueCreator"></param>
    /// <param name="issuesModeChanger"></param>
    /// <param name="publishedViewChecker"></param>
    /// <param name="documentModelInfoMap"></param>
    public IssueCreationSequencer(IScopedRevitEventQueue scopedRevitEventQueue, IIssueCreator issueCreator, IIssuesModeChanger issuesModeChanger, IPublishedViewChecker publishedViewChecker, IDocumentModelInfoMap documentModelInfoMap)
    {
        Check.IsNotNull(scopedRevitEventQueue, nameof(scopedRevitEventQueue));
        Check.IsNotNull(issueCreator, nameof(issueCreator));
        Check.IsNotNull(issuesModeChanger, nameof(issuesModeChanger));
        Check.IsNotNull(publishedViewChecker, nameof(publishedViewChecker));
        Check.IsNotNull(documentModelInfoMap, nameof(documentModelInfoMap));

        _scopedRevitEventQueue = scopedRevitEventQueue;
        _issueCreator = issueCreator;
        _issuesModeChanger = issuesModeChanger;
        _publishedViewChecker = publishedViewChecker;
        _documentModelInfoMap = documentModelInfoMap;
    }

    /// <inheritdoc/>
    public async Task CreateIssueFromUserInput(AccNewIssueAttributes newIssueAttributes, CancellationToken ct)
    {
        try
        {
            _issuesModeChanger.SwapToPickingMode();

            // Null covers a missing document or view, an empty pick and a non-3D view; all of
            // these return quietly to the issues pane.
            var revitPickContext = await _scopedRevitEventQueue.ExecuteAsync<GetCreateIssueContextRevitEvent, RevitIssuePickContext?>(ct).ConfigureAwait(false);

            if (revitPickContext is null)
            {
                await _issuesModeChanger.SwapToIssuesPane(true, ct).ConfigureAwait(false);
                return;
            }

            var modelInfo = await _documentModelInfoMap.GetInfo(revitPickContext.DocumentHash, ct).ConfigureAwait(false);
            // The docs data tuple is positional. Item1 and Item3 are the project id and version
            // URN, as in the status checker, and the other items feed the context constructor in
            // the order shown.
            var docsData = DocsDataHelper.GetDocsData(modelInfo);

            // This lookup supplies the viewable GUID the context needs. No match means the view is
            // not published, and creation stops with a notice.
            var pickedViewableItem = await _publishedViewChecker.GetPublishedViewable(revitPickContext.ViewUniqueId, docsData.Item1, docsData.Item3, ct).ConfigureAwait(false);

            if (pickedViewableItem is null)
            {
                await _issuesModeChanger.SwapToIssueCreationFailure(AddinResources.IssueCreationViewNotPublishedNotice, ct).ConfigureAwait(false);
                return;
            }

            var createIssue3dContext = new CreateIssue3DContext(
                docsData.Item1,
                revitPickContext.PickedReference,
                docsData.Item2,
                docsData.Item4,
                docsData.Item3,
                revitPickContext.ViewUniqueId,
                pickedViewableItem.ViewableGuid,
                revitPickContext.ViewName,
                docsData.Item6,
                docsData.Item5,
                revitPickContext.Camera,
                revitPickContext.SnapshotImage);

            // Creating mode shows the docs path and view name from the context before the remote
            // creation call starts.
            _issuesModeChanger.SwapToCreatingMode(createIssue3dContext.PickedDocsPath, createIssue3dContext.PickedViewName);

            var (issueId, message) = await _issueCreator.Create3DIssue(createIssue3dContext, newIssueAttributes, ct).ConfigureAwait(false);

            await _issuesModeChanger.SwapToNewIssue(issueId, message, ct).ConfigureAwait(false); // Adds issue to list
        }
        catch (Exception)
        {
            // Any exception, cancellation included, shows the generic failure notice and is then
            // rethrown so callers still see it. The same token is passed to the notice call.
            await _issuesModeChanger.SwapToIssueCreationFailure(AddinResources.IssueCreationErrorNotice, ct).ConfigureAwait(false);
            throw;
        }
    }
}
