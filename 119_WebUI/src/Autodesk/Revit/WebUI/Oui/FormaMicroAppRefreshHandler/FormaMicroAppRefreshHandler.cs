/*
 * Periodically reloads or restarts a micro app page in a WebBrowserControl according to its update
 * metadata. The constructor injects RefreshHost.js when the browser's initialization state changes
 * and starts a timer whose due time and period both equal MaxPeriodBetweenChecksInMinutes. Each
 * tick flags a pending reload and, inside the API context, runs it if shouldReload agrees; a flag
 * left set by a declined tick lets TryReloadIfNeeded force the reload later. Dispose stops the
 * timer and clears every reference, and the checks in TryReload honor that.
 */
using System;
using System.Threading;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.Revit.WebUI.Oui.Scripts;
using Autodesk.Revit.WebUI.Oui.OuiMetadata;
using UserInterfaceUtility.Framework;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Revit.WebUI.Oui.FormaMicroAppRefreshHandler
{
    /// <summary>
    /// A class that implements the refresh handler for the Forma Micro App
    /// </summary>
    public sealed class FormaMicroAppRefreshHandler : IDisposable
    {
        private WebBrowserControl browserControl;
        private bool disposed = false;
        private Timer timer;
        private OuiUpdate ouiUpdate;
        private Action onReload;
        private Action onHostRestart;
        private Func<bool> shouldReload;
        private ApiContextAccessor apiContextAccessor;
        /// <summary>
        /// 1 while a reload is pending and 0 after one has run; it is written with Interlocked
        /// because timer ticks run on thread-pool threads.
        /// </summary>
        private int reloadRequested;
        /// <summary>
        /// Loads RefreshHost.js from the assembly that holds ModelListPanelHost and adds it to run
        /// on document creation; an empty or missing script adds nothing, and a null task is not
        /// awaited.
        /// </summary>
        private async void EvaluateScript()
        {
            if (browserControl == null)
                return;

            const string scriptFileName = "RefreshHost.js";
            const string scriptNamespace = "Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Scripts";
            string scriptContents = OuiScriptUtilities.GetScriptContents(typeof(ModelListPanelHost).Assembly, scriptNamespace, scriptFileName);
            if (!string.IsNullOrEmpty(scriptContents))
            {
                var task = browserControl.AddScriptToExecuteOnDocumentCreated(scriptContents);
                if (task != null)
                    await task;
            }
        }

        public FormaMicroAppRefreshHandler(
            ApiContextAccessor apiContextAccessor,
            WebBrowserControl browserControl,
            string address,
            OuiUpdate ouiUpdate,
            Func<bool> shouldReload,
            Action onReload = null,
            Action onHostRestart = null)
        {
            // With update kind None, nothing is stored and no timer starts, so TryReload returns
            // at its null checks, TryReloadIfNeeded finds nothing pending, and Dispose has nothing
            // to stop.
            if (ouiUpdate.Kind == OuiUpdateKind.None)
                return;

            this.ouiUpdate = ouiUpdate;
            this.browserControl = browserControl;
            this.onReload = onReload;
            this.onHostRestart = onHostRestart;
            this.shouldReload = shouldReload;
            this.apiContextAccessor = apiContextAccessor;

            browserControl.IsBrowserInitializedChanged += (_, e) =>
            {
                EvaluateScript();
            };

            // Default metadata gives 180 minutes, so the first check comes 180 minutes after
            // construction and then every 180 minutes.
            timer = new Timer(
                _ => TryReload(false),
                null,
                TimeSpan.FromMinutes(this.ouiUpdate.MaxPeriodBetweenChecksInMinutes),
                TimeSpan.FromMinutes(this.ouiUpdate.MaxPeriodBetweenChecksInMinutes));
        }

        private void TryReload(bool force)
        {
            // Set before the early returns, so a tick that shouldReload declines leaves the
            // request pending for TryReloadIfNeeded.
            Interlocked.Exchange(ref reloadRequested, 1);

            if (disposed)
                return;

            if (browserControl == null)
                return;

            if (apiContextAccessor == null)
                return;

            if (ouiUpdate == null)
                return;

            // The script calls and callbacks run inside the API context; disposed is checked again
            // because Dispose may run between queuing and execution.
            apiContextAccessor.ExecuteInApiContext(UIApp =>
            {
                if (disposed)
                    return;

                // Timer ticks pass false and defer to shouldReload; TryReloadIfNeeded passes true
                // and skips that check.
                if (!force)
                {
                    if (shouldReload == null || !shouldReload())
                        return;
                }

                if (ouiUpdate.Kind == OuiUpdateKind.Reload)
                {
                    // this also triggers the SetupMicroAppManagementHost within the microapp, which will attempt to re-register the microapp in the collector
                    browserControl.ExecuteJavascript("window.RefreshHost.reload();");
                    if (onReload != null)
                        onReload();
                }
                else if (ouiUpdate.Kind == OuiUpdateKind.HostRestart)
                {
                    string msWebview2LocalLink = "about:blank";
                    browserControl.ExecuteJavascript($"window.RefreshHost.hostRestart(\"{msWebview2LocalLink}\");");
                    if (onHostRestart != null)
                        onHostRestart();
                }

                // Reached only after a reload attempt actually ran, so declined or skipped
                // attempts stay pending.
                Interlocked.Exchange(ref reloadRequested, 0);
            });
        }

        /// <summary>
        /// Does nothing unless an earlier tick left a request pending; otherwise reloads without
        /// asking shouldReload.
        /// </summary>
        public void TryReloadIfNeeded()
        {
            if (Volatile.Read(ref reloadRequested) == 0)
                return;

            TryReload(true);
        }

        /// <summary>
        /// Nulling fields makes a timer callback already in flight stop at the checks in TryReload,
        /// or at the disposed check of a reload already queued to the API context.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;

            disposed = true;
            browserControl = null;
            ouiUpdate = null;

            // Clear delegates to avoid retaining captured state/closures.
            onReload = null;
            onHostRestart = null;
            shouldReload = null;
            apiContextAccessor = null;

            // Do not dispose the Timer from its own callback (self-wait deadlock risk).
            if (timer != null)
                timer.Change(Timeout.Infinite, Timeout.Infinite);

            timer = null;
        }
    }
}
