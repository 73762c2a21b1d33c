/*
 * Runs the steps that follow a view activation. It marks issue creation as loading, fetches the
 * document's model info, installs it as the current issues context on Revit's side, and redraws
 * pushpins. It then computes and publishes the create-issue status. Every await uses
 * ConfigureAwait(false) and so does not resume on the caller's context. For that reason,
 * application state here is changed only through the dispatcher, and Revit-side work only through
 * the scoped event queue.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Caching;
using Autodesk.Revit.Issues.Management.Eventing.PushPins;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.IssueCreation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class ViewActivatedSequencer : IViewActivatedSequencer
    {
        private readonly IDocumentModelInfoMap _documentModelInfoMap;
        private readonly IScopedRevitEventQueue _scopedRevitEventQueue;
        private readonly IDispatcherProvider _dispatcherProvider;
        private readonly ICreateIssueStatusChecker _createIssueStatusChecker;
        private readonly IApplicationState _applicationState;

        public ViewActivatedSequencer(
            IDocumentModelInfoMap documentModelInfoMap,
            IScopedRevitEventQueue scopedRevitEventQueue,
            IDispatcherProvider dispatcherProvider,
            ICreateIssueStatusChecker createIssueStatusChecker,
            IApplicationState applicationState
        )
        {
            _documentModelInfoMap = Ensure.IsNotNull(documentModelInfoMap, nameof(documentModelInfoMap));
            _scopedRevitEventQueue = Ensure.IsNotNull(scopedRevitEventQueue, nameof(scopedRevitEventQueue));
            _dispatcherProvider = Ensure.IsNotNull(dispatcherProvider, nameof(dispatcherProvider));
            _createIssueStatusChecker = Ensure.IsNotNull(createIssueStatusChecker, nameof(createIssueStatusChecker));
            _applicationState = Ensure.IsNotNull(applicationState, nameof(applicationState));
        }

        public async Task SequenceViewActivated(
            int documentHash,
            string viewUniqueId,
            bool is3D,
            CancellationToken cancellationToken = default
        )
        {
            var dispatcher = _dispatcherProvider.ResolveDispatcher();
            // The loading status is set first, before the info lookup begins.
            await dispatcher
                .BeginInvoke(new Action(() => _applicationState.CreateIssueStatus = CreateIssueStatus.LoadingPublishedViewInfo))
                .ConfigureAwait(false);

            IssueModelProps modelProps;
            // Any exception from GetInfo or from the context update event, including cancellation,
            // is reported through UpdateCurrentIssuesContextErrorEvent and ends the sequence. In
            // that case no pushpin drawing is posted and no further status is set here.
            try
            {
                modelProps = await _documentModelInfoMap
                    .GetInfo(documentHash, cancellationToken)
                    .ConfigureAwait(false);

                await _scopedRevitEventQueue
                    .ExecuteAsync<UpdateCurrentIssuesContextEvent, (int, string, IssueModelProps)>(
                        (documentHash, viewUniqueId, modelProps),
                        cancellationToken
                    )
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await _scopedRevitEventQueue
                    .ExecuteAsync<UpdateCurrentIssuesContextErrorEvent, (int, string, Exception)>(
                        (documentHash, viewUniqueId, ex),
                        cancellationToken
                    )
                    .ConfigureAwait(false);

                return;
            }

            // Pushpin drawing is posted without awaiting and with CancellationToken.None, so it
            // proceeds even if this sequence is cancelled later.
            _scopedRevitEventQueue.Post<DrawPushPinsRevitEvent>(CancellationToken.None);

            // Exceptions from the status check are outside the try block and propagate to the
            // caller.
            Task<CreateIssueStatus> task = _createIssueStatusChecker
                .GetCreateIssueStatus(viewUniqueId, is3D, modelProps, cancellationToken);

            CreateIssueStatus createIssueStatus = await task.ConfigureAwait(false);

            await dispatcher
                .BeginInvoke(new Action(() =>
                {
                    var currentContext = _applicationState.CurrentIssuesContext;
                    // The status is applied only if the current context still belongs to this
                    // document hash and view and is ready. If another activation or an error event
                    // replaced the context during the awaits, this status is discarded.
                    if (currentContext != null
                        && currentContext.DocumentHash == documentHash
                        && _applicationState.CurrentViewUniqueId == viewUniqueId
                        && currentContext.IsReady)
                    {
                        _applicationState.CreateIssueStatus = createIssueStatus;
                    }
                }))
                .ConfigureAwait(false);
        }
    }
}
