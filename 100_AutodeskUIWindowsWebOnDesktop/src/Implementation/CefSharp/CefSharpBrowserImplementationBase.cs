/*
 * Implements the IBrowserImplementation contract on top of a CefSharp browser that a subclass
 * supplies, translating CefSharp events into WebBrowserControl events. CreateControl wires
 * download, keyboard, menu, life-span and request handlers, registers host objects for legacy
 * JavaScript binding and hooks navigation events. The navigation handlers share two fields:
 * m_httpStatus collects the main frame's HTTP status until loading stops, and m_inErrorState
 * silences load reporting while the error page is shown. SetAdress resets both. Frame results
 * reach the control through its Dispatcher, so they are raised on the UI thread.
 */
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using CefSharp;
using CefSharp.Event;
using System;
using System.Drawing;
using System.Threading.Tasks;
using DispatcherObject = System.Windows.Threading.DispatcherObject;
using IContextMenuHandler = CefSharp.IContextMenuHandler;
using IDownloadHandler = CefSharp.IDownloadHandler;
using ILifeSpanHandler = CefSharp.ILifeSpanHandler;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    abstract class CefSharpBrowserImplementationBase : IBrowserImplementation
    {
        private static readonly int HTTP_OK_CODE = 200;

        protected WebBrowserControl m_parent;
        /// <summary>
        /// The subclass assigns this before calling CreateControl; almost every member here
        /// dereferences it.
        /// </summary>
        protected IWebBrowser m_cefBrowser;

        public bool IsRuntimeAvailable => true;

        public string Address
        {
            get => m_cefBrowser.Address;
            set => SetAdress(value);
        }
        /// <summary>
        /// Clears the error state and assumes 200 before loading, so status from the previous page
        /// does not carry into the result for the new one.
        /// </summary>
        public void SetAdress(string adress)
        {
            m_inErrorState = false;
            m_httpStatus = HTTP_OK_CODE;
            m_cefBrowser.Load(adress);
        }

        public string ErrorPageAddress { get; set; }

        public void SetVirtualHostNameToFolderMapping(string _hostName, string _folderPath)
        {
            throw new InvalidOperationException("SetVirtualHostNameToFolderMapping not implemented!");
        }

        public Task ClearBrowsingDataAsync()
        {
            throw new InvalidOperationException("ClearBrowsingDataAsync not implemented!");
        }

        public virtual Color BackgroundColor { get; set; }

        public IntPtr WindowHandle
        {
            get
            {
                // Yields zero while the browser or its host does not exist yet.
                var browserHost = this.m_cefBrowser.GetBrowser()?.GetHost();
                var windowHandle = browserHost?.GetWindowHandle() ?? IntPtr.Zero;
                return (windowHandle == IntPtr.Zero) ? IntPtr.Zero : windowHandle;
            }
        }

        public virtual void CreateControl(Controls.WebBrowserControl parent)
        {
            // Stored first because host-object resolution and every handler below keep using
            // m_parent.
            m_parent = parent;
            SetupHostObjects();
            m_cefBrowser.DownloadHandler = new DownloadHandler(m_parent);
            m_cefBrowser.KeyboardHandler = new KeyboardHandler();
            m_cefBrowser.MenuHandler = new ContextMenuHandler(m_parent, WebBrowserControl.EnableDevTools);
            m_cefBrowser.LifeSpanHandler = new LifeSpanHandler(m_parent);
            AddNavigationHandler();

            m_cefBrowser.RequestHandler = new RequestHandler(m_parent);

            m_cefBrowser.JavascriptMessageReceived += OnWebMessageReceived;
        }

        public Task<string> ExecuteJavascript(string script)
        {
            // Returns a completed null result instead of evaluating when the main frame cannot run
            // script.
            if (!m_cefBrowser.CanExecuteJavascriptInMainFrame) return Task.FromResult<string>(null);

            // Faults, missing responses and script errors all become null; otherwise the value's
            // text form is returned, e.g. evaluating "1 + 2" gives "3".
            return m_cefBrowser.EvaluateScriptAsync(script).ContinueWith(t =>
            {
                if (t.IsFaulted || t.Result == null || !t.Result.Success) return null;
                return t.Result.Result?.ToString();
            });
        }

        public Task<string> AddScriptToExecuteOnDocumentCreated(string script)
        {
            return Task.FromResult(string.Empty);
        }

        public void UpdateWindowPos()
        {
        }

        public void PostWebMessage(string message)
        {
            // The message is escaped for JavaScript so quotes or backslashes in it cannot end the
            // single-quoted literal. The page receives it as a MessageEvent dispatched on
            // window.chrome.webview, which must exist in the page.
            string script = "window.chrome.webview.dispatchEvent(new MessageEvent('message', { data:'" + System.Web.HttpUtility.JavaScriptStringEncode(message) + "' }));";
            // Fire and forget: the evaluation result is neither awaited nor checked.
            ExecuteJavascript(script);
        }

        private void OnWebMessageReceived(object s, JavascriptMessageReceivedEventArgs e)
        {
            // The message arrives as its ToString text, and a missing message gives null data.
            WebMessageReceivedEventArgs evtArgs = new WebMessageReceivedEventArgs(e?.Message?.ToString());
            m_parent?.RaiseWebMessageReceived(evtArgs);
        }

        public IJavaScriptCallback CreateJavaScriptCallback(object callback)
        {
            // Anything that is not a CefSharp callback becomes null through the cast, and the
            // wrapper's constructor then throws ArgumentNullException.
            return new Implementation.CefSharp.CefJavaScriptCallback(callback as global::CefSharp.IJavascriptCallback);
        }

        protected void SetupHostObjects()
        {
            // With legacy binding on, CefSharp asks for objects by name through ResolveObject.
            m_cefBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            m_cefBrowser.JavascriptObjectRepository.ResolveObject += (s, e) =>
            {
                // Only the "Legacy" request registers objects: each host object the control's
                // subscribers supply under its key, then an automation host under
                // "__automationClient".
                if (e.ObjectName == "Legacy")
                {
                    RegisterHostObjectsEventArgs ret = new RegisterHostObjectsEventArgs();
                    m_parent.RaiseRegisterHostObjects(ret);
                    if (ret.HostObjects.Count > 0)
                    {
                        foreach (var key in ret.HostObjects)
                        {
                            e.ObjectRepository.Register(key.Key, key.Value);
                        }
                    }

                    e.ObjectRepository.Register("__automationClient", new AutomationHost(m_parent));
                }
            };
        }

        protected void AddNavigationHandler()
        {
            m_cefBrowser.FrameLoadStart += (s, e) =>
            {
                // Both scripts are injected again at the start of every main-frame load, without
                // awaiting. Sub-frames get neither.
                if (!e.Frame.IsMain) { return; }

                string script = ResourceUtils.LoadEmbededResource("Autodesk.UI.Windows.WebOnDesktop.Controls.AutomationScript.js");
                e.Browser.EvaluateScriptAsync(script);

                string script2 = ResourceUtils.LoadEmbededResource("Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp.WebView2CompatibilityScript.js");
                e.Browser.EvaluateScriptAsync(script2);
            };

            m_cefBrowser.FrameLoadEnd += (s, e) =>
            {
                // While the error page is loading or shown, no frame results are reported.
                if (m_inErrorState) { return; }

                if (e.Browser is null || e.Browser.IsDisposed)
                {
                    return;
                }
                if (e.Frame is null || e.Frame.IsDisposed)
                {
                    return;
                }
                // The main frame only records its status here, and LoadingStateChanged reports its
                // completion. Since only non-200 codes are written, an error status stays until
                // the next SetAdress.
                if (e.Frame.IsMain)
                {
                    if (e.HttpStatusCode != HTTP_OK_CODE)
                    {
                        m_httpStatus = e.HttpStatusCode;
                    }
                    // skip main frame as it will be fired through its handler
                    return;
                }
                if (m_parent.Dispatcher is null)
                {
                    return;
                }
                if (e.Frame.IsMain && e.HttpStatusCode != HTTP_OK_CODE)
                {
                    m_httpStatus = e.HttpStatusCode;
                }

                // Sub-frame loads are raised asynchronously on the UI thread through the
                // dispatcher.
                int subFrameStatus = e.HttpStatusCode;
                // The status was copied to a local first so the queued delegate does not read the
                // event args later. Success means exactly 200, so a sub-frame answering 304
                // reports false.
                m_parent.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_parent.RaiseFrameLoaded(new FrameLoadedEventArgs(false, subFrameStatus, HTTP_OK_CODE == subFrameStatus));
                }));
            };

            m_cefBrowser.LoadingStateChanged += (s, e) =>
            {
                if (m_parent.Dispatcher is null) { return; }

                if (m_inErrorState) { return; }

                if (e.Browser is null || e.Browser.IsDisposed) { return; }

                // Reports only once loading has stopped.
                if (e.IsLoading) { return; }

                var frame = e.Browser.MainFrame;
                if (frame is null || frame.IsDisposed) { return; }

                // A load counts as successful only when the main frame is not on a Chromium error
                // page and the recorded status is still 200. For example, a main frame that ended
                // with 404 reports false with status 404.
                bool success = !frame.Url.Contains("chrome-error") && HTTP_OK_CODE == m_httpStatus;
                m_parent.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_parent.RaiseFrameLoaded(new FrameLoadedEventArgs(true, m_httpStatus, success));
                }));
            };

            m_cefBrowser.LoadError += (s, e) =>
            {
                // Errors in sub-frames, or while the error page is active, are not reported.
                if (m_inErrorState || !e.Frame.IsMain) { return; }

                LoadErrorEventArgs evtArgs = new LoadErrorEventArgs(true, e.FailedUrl, GetWebErrorStatus(e.ErrorCode));
                m_parent.RaiseLoadError(evtArgs);

                // If no subscriber handled it, any error other than None or Aborted switches to
                // ErrorPageAddress when one is set. Entering the error state also silences events
                // for the error page itself until SetAdress.
                if (!evtArgs.Handled)
                {
                    if (CefErrorCode.None != e.ErrorCode && CefErrorCode.Aborted != e.ErrorCode)
                    {
                        if (!string.IsNullOrEmpty(ErrorPageAddress))
                        {
                            m_inErrorState = true;
                            m_cefBrowser.Load(ErrorPageAddress);
                        }
                    }
                }
            };
        }

        private bool m_inErrorState;
        /// <summary>
        /// Zero until the first SetAdress, which sets it to 200.
        /// </summary>
        private int m_httpStatus;

        public void CloseBrowser(bool forceClose)
        {
            m_cefBrowser.GetBrowser().CloseBrowser(forceClose);
        }

        /// <summary>
        /// Maps CEF network error codes to categories. Named codes are checked first, then two
        /// inclusive numeric ranges, and anything else stays Unknown. For example -202 falls in
        /// -219 to -200 and becomes CertificateError, while -310 becomes ProtocolError.
        /// </summary>
        private static WebErrorStatus GetWebErrorStatus(CefErrorCode cefError)
        {
            WebErrorCategory category = WebErrorCategory.Unknown;
            if (cefError == CefErrorCode.Aborted)
            {
                category = WebErrorCategory.OperationCanceled;
            }
            else if (cefError == CefErrorCode.InternetDisconnected
                || cefError == CefErrorCode.ConnectionFailed
                || cefError == CefErrorCode.ConnectionRefused
                || cefError == CefErrorCode.TimedOut)
            {
                category = WebErrorCategory.ConnectionUnavailable;
            }
            else if (cefError == CefErrorCode.ConnectionAborted
                || cefError == CefErrorCode.ConnectionReset
                || cefError == CefErrorCode.ConnectionClosed)
            {
                category = WebErrorCategory.ConnectionInterrupted;
            }
            else if (cefError == CefErrorCode.NameResolutionFailed
                || cefError == CefErrorCode.NameNotResolved)
            {
                category = WebErrorCategory.HostResolutionError;
            }
            else if ((int)cefError >= -219     // certificate errors
                && (int)cefError <= -200)
            {
                category = WebErrorCategory.CertificateError;
            }
            else if ((int)cefError >= -379     // url and protocol errors
                && (int)cefError <= -300)
            {
                category = WebErrorCategory.ProtocolError;
            }

            // The raw CEF code is kept alongside the category.
            WebErrorStatus status = new WebErrorStatus(category, BrowserSource.CefSharp, (int)cefError);
            return status;
        }
    }
}
