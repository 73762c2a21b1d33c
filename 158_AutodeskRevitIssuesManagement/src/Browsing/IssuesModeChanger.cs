using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.IssueCreation;
using Autodesk.Revit.Issues.Management.Localization;
using Autodesk.Revit.Issues.Management.UI;
using Nito.AsyncEx;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// IssuesModeChanger exists to change the mode of the browser
    /// available in the main and pick pane.
    /// </summary>
    public class IssuesModeChanger : IIssuesModeChanger
    {

        #region private fields
        private readonly IIssuesPanePage                _issuesPane;

        private readonly IIssuesWebBrowser              _issuesBrowser;

        private readonly IIssuesHostObjectAccessor      _hostObjectAccessor;
        #endregion private fields

        /// <summary>
        /// Set when the pane load completed successfully and reset when a navigation starts.
        /// Waiting on it lets operations run only once the pane has loaded.
        /// </summary>
        private readonly AsyncManualResetEvent          _accIssuesPaneLoadCompletedSuccessfullyEvent = new AsyncManualResetEvent();

        /// <summary>
        /// Creates the mode changer
        /// </summary>
        /// <param name="issuesPane">The pane page hosting the browser.</param>
        /// <param name="issuesBrowser">The browser whose mode is changed.</param>
        /// <param name="hostObjectAccessor">Gives access to the registered host objects.</param>
        public IssuesModeChanger(IIssuesPanePage issuesPane, IIssuesWebBrowser issuesBrowser, IIssuesHostObjectAccessor hostObjectAccessor)
        {
            Check.IsNotNull(issuesPane, nameof(issuesPane));
            Check.IsNotNull(issuesBrowser, nameof(issuesBrowser));
            Check.IsNotNull(hostObjectAccessor, nameof(hostObjectAccessor));

            _issuesPane = issuesPane;
            _issuesBrowser = issuesBrowser;
            _hostObjectAccessor = hostObjectAccessor;

            // A navigation clears the loaded state, so nothing waiting on it runs against a page
            // that is still loading.
            _issuesBrowser.NavigationStarting   += IssuesBrowserOnNavigationStarting;

            // The accessor raises this event only once the main pane's host object reports a
            // successful load, which is what sets the loaded state.
            _hostObjectAccessor.AccIssuesPaneLoadSuccessfullyCompleted += CreateIssueHostObjectOnAccIssuesPaneLoadSuccessfullyCompleted;
        }

        private void CreateIssueHostObjectOnAccIssuesPaneLoadSuccessfullyCompleted(object sender, EventArgs e)
        {
            _accIssuesPaneLoadCompletedSuccessfullyEvent.Set();
        }

        private void IssuesBrowserOnNavigationStarting(object sender, EventArgs args)
        {
            _accIssuesPaneLoadCompletedSuccessfullyEvent.Reset();
        }

        private async Task WaitForAccIssuesPaneSuccessfullyLoaded(CancellationToken ct)
        {
            // Waits until the main pane reports a successful load; if a navigation starts in the
            // meantime the event is reset and the wait goes on until the next successful load or
            // until the token is cancelled.
            await _accIssuesPaneLoadCompletedSuccessfullyEvent.WaitAsync(ct).ConfigureAwait(false);
        }

        /// <inheritdoc  cref="IIssuesModeChanger.SwapToPickingMode" />
        public void SwapToPickingMode()
        {
            // The returned task is not awaited, so the caller goes on before the picking page is
            // set and any exception from the load stays in that task.
            _issuesPane.DispatcherInvokeAsync(() =>
            {
                _issuesBrowser.LoadPickingUri();
            }).ConfigureAwait(false);
        }

        /// <inheritdoc  cref="IIssuesModeChanger.SwapToCreatingMode(string, string)" />
        public void SwapToCreatingMode(string placement, string viewName)
        {
            // Like picking mode, this is fire-and-forget; placement and view name travel to the
            // page through the creating host object.
            _issuesPane.DispatcherInvokeAsync(() =>
            {
                _issuesBrowser.LoadCreatingUri(placement, viewName);
            }).ConfigureAwait(false);
        }

        /// <inheritdoc  cref="IIssuesModeChanger.SwapToIssuesPane(bool, CancellationToken)" />
        public async Task SwapToIssuesPane(bool operationCancelled, CancellationToken ct)
        {
            // The main pane has to be loaded again before any result is reported, because the host
            // objects it reads belong to the main page.
            await SwapToIssuesPaneInternal().ConfigureAwait(false);

            if (operationCancelled)
            {
                // Only a cancelled operation waits for the load; without the wait the create-issue
                // host object of the page being replaced could be the one notified.
                await _accIssuesPaneLoadCompletedSuccessfullyEvent.WaitAsync(ct).ConfigureAwait(false);
                await _issuesPane.DispatcherInvokeAsync(() =>
                {
                    // Each host object is looked up again on the dispatcher because a reload
                    // replaces the registered objects; a missing object or one that cannot raise
                    // is skipped quietly.
                    if (_hostObjectAccessor.TryGetCreateIssue(out var createIssueHostObject))
                    {
                        if (createIssueHostObject.CanRaiseCreateIssueCompleted) {
                            createIssueHostObject.RaiseCreateIssueCompleted(IssueCreationResult.Cancelled);
                        }
                    }
                }).ConfigureAwait(false);
            }
        }

        /// <inheritdoc  cref="IIssuesModeChanger.SwapToNewIssue(Guid, string, CancellationToken)" />
        public async Task SwapToNewIssue(Guid newIssueId, string partialFailureErrorMessage, CancellationToken ct)
        {
            await SwapToIssuesPaneInternal().ConfigureAwait(false);

            // with the introduction of the method SwapToIssuesPane in this class,
            // we no longer see a cascade of exceptions. However, this operation
            // still hangs. If we are seeing some operations lagging, we should wait
            // for the pane to have loaded first before selecting the pushpin.
            await WaitForAccIssuesPaneSuccessfullyLoaded(ct).ConfigureAwait(false);

            // The new pin is selected before the result is reported, and both happen only after
            // the reloaded pane has signalled a loaded state.
            await _issuesPane.DispatcherInvokeAsync(() =>
            {
                if (_hostObjectAccessor.TryGetPushPins(out var pushPinModificationHostObject))
                {
                    if (pushPinModificationHostObject.CanRaisePushPinSelected)
                    {
                        pushPinModificationHostObject.RaisePushPinSelected(newIssueId.ToString());
                    }
                }
            }).ConfigureAwait(false);

            // Notify CreateIssueHostObject about the result. While jsapi would always
            // check what value was returned (boolean, true or false), we send formatted
            // notification instead, so the client can decide, whether to keep the form
            // open, output the success or failure message.
            await _issuesPane.DispatcherInvokeAsync(() =>
            {
                // A non-null message means the issue exists but the snapshot failed, so the page
                // shows an error and gets SnapshotFailed rather than Failure; an empty string
                // still counts as that case.
                if (partialFailureErrorMessage != null)
                {
                    if (_hostObjectAccessor.TryGetNotifications(out var notificationHostObject))
                    {
                        if (notificationHostObject.CanRaiseNotification) {
                            notificationHostObject.RaiseNotification("error", partialFailureErrorMessage);
                        }
                    }

                    if (_hostObjectAccessor.TryGetCreateIssue(out var createIssueHostObject))
                    {
                        if (createIssueHostObject.CanRaiseCreateIssueCompleted) {
                            createIssueHostObject.RaiseCreateIssueCompleted(IssueCreationResult.SnapshotFailed);
                        }
                    }
                }
                else
                {
                    if (_hostObjectAccessor.TryGetNotifications(out var notificationHostObject))
                    {
                        if (notificationHostObject.CanRaiseNotification) {
                            notificationHostObject.RaiseNotification("success", AddinResources.IssueCreationSuccessfulNotice);
                        }
                    }

                    if (_hostObjectAccessor.TryGetCreateIssue(out var createIssueHostObject))
                    {
                        if (createIssueHostObject.CanRaiseCreateIssueCompleted) {
                            createIssueHostObject.RaiseCreateIssueCompleted(IssueCreationResult.Success);
                        }
                    }
                }
            }).ConfigureAwait(false);
        }

        /// <inheritdoc  cref="IIssuesModeChanger.SwapToIssueCreationFailure(string, CancellationToken)" />
        public async Task SwapToIssueCreationFailure(string errorMessage, CancellationToken ct)
        {
            // The failure path reloads the main pane too, so the page that gets the error is
            // always the main one and not the creating page.
            await SwapToIssuesPaneInternal().ConfigureAwait(false);

            await WaitForAccIssuesPaneSuccessfullyLoaded(ct).ConfigureAwait(false);

            // Notify CreateIssueHostObject about the result. While jsapi would always
            // check what value was returned (boolean, true or false), we send formatted
            // notification instead, so the client can decide, whether to keep the form
            // open, output the success or failure message.
            await _issuesPane.DispatcherInvokeAsync(() =>
            {
                if (_hostObjectAccessor.TryGetNotifications(out var notificationHostObject))
                {
                    if (notificationHostObject.CanRaiseNotification) {
                        notificationHostObject.RaiseNotification("error", errorMessage);
                    }
                }

                if (_hostObjectAccessor.TryGetCreateIssue(out var createIssueHostObject))
                {
                    if (createIssueHostObject.CanRaiseCreateIssueCompleted) {
                        createIssueHostObject.RaiseCreateIssueCompleted(IssueCreationResult.Failure);
                    }
                }
            }).ConfigureAwait(false);
        }

        /// <inheritdoc  cref="SwapToIssuesPane" />
        private Task SwapToIssuesPaneInternal()
        {
            // The forceReload argument is false here, so whether the page reloads is up to the
            // base class's handling of that flag.
            return _issuesPane.DispatcherInvokeAsync(() =>
            {
                _issuesBrowser.LoadMainUri(false);
            });
        }

    }
}
