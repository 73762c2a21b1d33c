using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Implementation.WV2;

// Windows-only renderer backed by WebView2 (Edge/Chromium); AOT/trim-hostile COM wrapper. Bridges the platform-neutral
// WebBrowserControl contract onto WebView2, but coverage of WebView2/COM cannot be driven without the real native runtime.
[ExcludeFromCodeCoverage]
internal class WebView2BrowserImplementation : IBrowserImplementation
{
    /// <summary>
    /// Owns the WebView2 child control and its lifecycle; every public member degrades to a no-op
    /// or default until CoreWebView2 exists.
    /// </summary>
    private WebBrowserControl m_parent;
    private WebView2 m_webView;
    private string m_address;
    private string m_errorPageAddress;
    private bool m_inErrorState;

    /// <summary>
    /// Wildcard pattern matched by WebView2 against request URIs, so both http and https requests
    /// raise WebResourceRequested.
    /// </summary>
    private const string httpRequestedFilter = "http*://*";

    public bool IsRuntimeAvailable
    {
        get
        {
            try
            {
                // An installed runtime reports a non-empty version string; a missing one throws
                // rather than returning null.
                return !string.IsNullOrEmpty(CoreWebView2Environment.GetAvailableBrowserVersionString());
            }
            catch (WebView2RuntimeNotFoundException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Only records the parent; the browser itself is built on the parent's Loaded event so the
    /// panel exists when the control is added.
    /// </summary>
    public void CreateControl(WebBrowserControl parent)
    {
        m_parent = parent;
        // Create the WebView2 control after our parent is fully loaded.
        m_parent.Loaded += (s, e) => CreateWebView();
    }

    public string Address
    {
        get => m_address;
        set
        {
            // Setting the address before initialization only stores it; InitWebView navigates to
            // it once CoreWebView2 is ready.
            m_address = value;
            // Any previously reported error page is no longer relevant.
            m_inErrorState = false;
            NavigateToCurrentAddress();
        }
    }

    public void SetVirtualHostNameToFolderMapping(string hostName, string folderPath)
    {
        if (!ValidateWebView())
            return;
        // Only the host part of hostName is used, so hostName must be an absolute URI; a bare name
        // like "app.local" makes the Uri constructor throw.
        m_webView.CoreWebView2.SetVirtualHostNameToFolderMapping(new Uri(hostName).Host, folderPath,
            CoreWebView2HostResourceAccessKind.Allow);
    }

    public Task ClearBrowsingDataAsync()
    {
        // Returns null rather than a completed task before initialization, so callers awaiting the
        // result must check for null.
        if (!ValidateWebView())
            return null;
        return m_webView.CoreWebView2.Profile.ClearBrowsingDataAsync();
    }

    public string ErrorPageAddress
    {
        get { return m_errorPageAddress; }
        set
        {
            m_errorPageAddress = value;
            // Re-navigates only while an error is being shown, so a new error page takes effect
            // immediately without disturbing a normal page.
            if (m_inErrorState)
                NavigateToCurrentAddress();
        }
    }

    public Color BackgroundColor
    {
        get
        {
            if (!ValidateWebView())
                return Color.FromArgb(0xFF, 0xCC, 0xCC, 0xCC);
            return m_webView.DefaultBackgroundColor;
        }
        set
        {
            if (!ValidateWebView())
                return;
            m_webView.DefaultBackgroundColor = value;
        }
    }

    public IntPtr WindowHandle
    {
        get
        {
            if (!ValidateWebView())
                return IntPtr.Zero;
            return m_webView.Handle;
        }
    }

    public Task<string> ExecuteJavascript(string script)
    {
        // Null, not a task, when the browser is not ready; awaiting it directly throws
        // NullReferenceException.
        if (!ValidateWebView())
            return null;
        return m_webView.CoreWebView2.ExecuteScriptAsync(script);
    }

    public void UpdateWindowPos()
    {
        if (!ValidateWebView())
            return;
        m_webView.UpdateWindowPos();
    }

    public Task<string> AddScriptToExecuteOnDocumentCreated(string script)
    {
        if (!ValidateWebView())
            return null;
        return m_webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
    }

    public void PostWebMessage(string message)
    {
        if (!ValidateWebView())
            return;
        m_webView.CoreWebView2.PostWebMessageAsString(message);
    }

    public IJavaScriptCallback CreateJavaScriptCallback(object callback)
    {
        return new WebView2JavaScriptCallback(callback);
    }

    /// <summary>
    /// Creates the WebView2 control.
    /// </summary>
    private void CreateWebView()
    {
        // Guard makes repeated Loaded events, or the re-create after a process failure, build at
        // most one control at a time.
        if (m_webView == null)
        {
            m_webView = new WebView2();
            m_parent.m_mainPanel.Children.Add(m_webView);
            InitWebView();
        }
    }

    /// <summary>
    /// Make sure the WebView2 control is disposed when the window is closed.
    /// </summary>
    private void SetupCloseHandler()
    {
        if (m_parent == null)
        {
            return;
        }

        // GetWindow returns null if the parent is not yet in a window, in which case the control
        // is never disposed on close.
        var window = System.Windows.Window.GetWindow(m_parent);

        if (window == null)
        {
            return;
        }

        window.Closing += (s, e) =>
        {
            DisposeWebView();
        };
    }

    private string BrowserVersion
    {
        get
        {
            try
            {
                return CoreWebView2Environment.GetAvailableBrowserVersionString();
            }
            catch (WebView2RuntimeNotFoundException) { }
            return null;
        }
    }

    /// <summary>
    /// Disposes the WebView2 control.
    /// </summary>
    private void DisposeWebView()
    {
        // Safe to call twice: the second call sees null and raises no second "not initialized"
        // event.
        if (m_webView != null)
        {
            m_parent.m_mainPanel.Children.Remove(m_webView);
            m_webView.Dispose();
            m_webView = null;

            // Tells the host the browser is gone, with the runtime version if one is installed.
            m_parent.RaiseIsBrowserInitializedChanged(new IsBrowerInitializedChangedEventArgs(false,
                BrowserVersion));
        }
    }

    /// <summary>
    /// Initializes the WebView2 control.
    /// </summary>
    private async void InitWebView()
    {
        var success = true;

        // Subscribed before EnsureCoreWebView2Async so the completion event cannot be missed.
        m_webView.CoreWebView2InitializationCompleted += (s, e) =>
        {
            if (!e.IsSuccess)
            {
                success = false;
                m_parent.RaiseBrowserInitializationFailed(new BrowserInitializationFailedArgs(e.InitializationException,
                    BrowserVersion));
            }
            else
            {
                try
                {
                    // Handlers are all attached before the initialized event and the first
                    // navigation, so the first page already sees host objects, filters and
                    // scripts.
                    ApplyBrowserSettings();
                    SetupPermission();
                    SetupRequestHandlers();
                    SetupErrorHandlers();
                    SetupNavigationHandlers();
                    SetupDownloadHandlers();
                    SetupAutomation();
                    RegisterDotNetHostObjects();
                    SetupContextMenuHandler();
                    SetupKeyboardHandler();
                    SetupMessageHandlers();
                    SetupCefSharpCompatibility();
                    SetupCloseHandler();

                    m_parent.RaiseIsBrowserInitializedChanged(new IsBrowerInitializedChangedEventArgs(true,
                        BrowserVersion));

                    // Navigates to any address assigned while initialization was still running.
                    NavigateToCurrentAddress();
                }
                catch (Exception)
                {
                    // listen for any potential exception occured on the initialization of the browser..
                    // this ideally shouldn't happen..
                    success = false;
                }
            }
        };

        try
        {
            var options = new CoreWebView2EnvironmentOptions(WebBrowserControl.AdditionalBrowserArguments);

            // The user data folder holds profile state (cookies, cache); ClearBrowsingDataAsync
            // clears this profile.
            var environment = await CoreWebView2Environment.CreateAsync(userDataFolder: m_parent.GetUserFolderPath(),
                options: options);

            await m_webView.EnsureCoreWebView2Async(environment);
        }
        catch (Exception)
        {
            // listen for any potential exception occured on the initialization of the browser..
            // this ideally shouldn't happen..
            success = false;
        }

        // success is also set by the completion handler, which runs during the awaited
        // EnsureCoreWebView2Async, so its failures reach this check.
        if (!success)
            DisposeWebView();
    }

    private void SetupPermission()
    {
        if (!ValidateWebView())
            return;

        m_webView.CoreWebView2.PermissionRequested += (s, e) =>
        {
            // Accept multiple automatic download requests.
            if (e.PermissionKind == CoreWebView2PermissionKind.MultipleAutomaticDownloads)
            {
                e.State = CoreWebView2PermissionState.Allow;
                // The grant applies only for this session and is not stored in the profile.
                e.SavesInProfile = false;
            }
        };
    }

    private void SetupContextMenuHandler()
    {
        if (!ValidateWebView())
            return;

        m_webView.CoreWebView2.ContextMenuRequested += (s, e) =>
        {
            var args = new ContextMenuRequestedEventArgs();

            m_parent.RaiseContextMenuRequested(args);

            // The menu is suppressed when the host handles it, or when menus are disabled and dev
            // tools are off; dev tools keep the default menu.
            if (args.Handled || (!m_parent.Settings.EnableContextMenu && !WebBrowserControl.EnableDevTools))
            {
                e.Handled = true;
            }
        };
    }

    private void SetupKeyboardHandler()
    {
        if (!ValidateWebView())
            return;

        m_webView.PreviewKeyDown += (s, e) =>
        {
            // 'F5' - reload
            if (e.Key == System.Windows.Input.Key.F5)
            {
                // Keyed on the WPF control, so F5 works even though browser accelerator keys are
                // off when dev tools are disabled.
                m_webView.Reload();

                e.Handled = true;
            }
        };
    }

    private void SetupAutomation()
    {
        // no-op
    }


    private void SetupErrorHandlers()
    {
        if (!ValidateWebView())
            return;

        // The old control is discarded and a fresh one initialized, which re-runs all setup and
        // navigates to the current address.
        m_webView.CoreWebView2.ProcessFailed += (s, e) =>
        {
            // Dispose and re-create the WebView2 control
            DisposeWebView();
            CreateWebView();
        };
    }

    private void SetupDownloadHandlers()
    {
        if (!ValidateWebView())
            return;

        m_webView.CoreWebView2.DownloadStarting += (s, e) =>
        {
            // The deferral holds the download until the dialog answers; disposing it via using
            // lets WebView2 resume with the chosen path or cancel.
            var deferral = e.GetDeferral();
            e.Handled = true;

            // Reference: https://learn.microsoft.com/en-us/microsoft-edge/webview2/concepts/threading-model
            // The deferral can be taken any time before or in the Handled event handle but it looks like it has
            // to be used in a post call back, otherwise when the save file dialog window pops up, the whole app locks up.
            // It seems to be a threading issue that post call back can display it from another thread.
            System.Threading.SynchronizationContext.Current.Post((_) =>
            {
                using (deferral)
                {
                    var dlg = new Microsoft.Win32.SaveFileDialog
                    {
                        FileName = Path.GetFileName(e.ResultFilePath),
                        InitialDirectory = System.IO.Path.GetDirectoryName(e.ResultFilePath)
                    };

                    var fileExtension = Path.GetExtension(e.ResultFilePath);

                    if (!string.IsNullOrEmpty(fileExtension))
                    {
                        // For example ".pdf" gives "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
                        // files without an extension get no filter.
                        dlg.Filter = $"{fileExtension.ToUpper()} files (*{fileExtension})|*{fileExtension}|All files (*.*)|*.*";
                    }

                    if (dlg.ShowDialog() == true)
                    {
                        e.ResultFilePath = dlg.FileName;

                        var args = new DownloadStartingEventArgs
                        {
                            FileName = Path.GetFileName(dlg.FileName),
                            FolderName = Path.GetDirectoryName(dlg.FileName)
                        };

                        m_parent.RaiseDownloadStarting(args);
                    }
                    else
                        e.Cancel = true; // cancel this download
                }

                // proceed with the download if not cancelled
                if (!e.Cancel)
                {
                    var currentDownload = e.DownloadOperation;
                    currentDownload.StateChanged += (b, m) =>
                    {
                        if (currentDownload.State == CoreWebView2DownloadState.Completed)
                        {
                            var fileName = Path.GetFileName(currentDownload.ResultFilePath);
                            var folderName = Path.GetDirectoryName(currentDownload.ResultFilePath);

                            var finishedArgs = new DownloadFinishedEventArgs(fileName, folderName);

                            m_parent.RaiseDownloadFinished(finishedArgs);
                        }
                    };
                }
            }, null);
        };
    }



    private void SetupNavigationHandlers()
    {
        if (!ValidateWebView())
            return;

        m_webView.CoreWebView2.FrameCreated += (a, frameCreatedEventArgs) =>
        {
            frameCreatedEventArgs.Frame.NavigationStarting += (_, e) =>
            {
                // Compares a navigation id with a frame id; when they match the event is treated
                // as the main frame's and skipped.
                if (e.NavigationId == m_webView.CoreWebView2.FrameId)
                {
                    // Not a Frame Event
                    return;
                }

                var args = new FrameLoadStartEventArgs(false, e.Uri);

                m_parent.RaiseFrameLoadStart(args);

                e.Cancel = args.Cancel;
            };

            frameCreatedEventArgs.Frame.NavigationCompleted += (_, e) =>
            {
                // While the error page is shown, frame loads are not reported so the host does not
                // see the error page as content.
                if (m_inErrorState || e.NavigationId == m_webView.CoreWebView2.FrameId)
                {
                    // Not a Frame Event or Frame navigation on error redirect
                    return;
                }

                m_parent.RaiseFrameLoaded(new FrameLoadedEventArgs(false, e.HttpStatusCode, e.IsSuccess));
            };
        };

        m_webView.CoreWebView2.NewWindowRequested += (s, e) =>
        {
            var args = new NewWindowRequestedEventArgs(e.Uri);

            m_parent.RaiseNewWindowRequested(args);

            e.Handled = args.Handled;
        };

        m_webView.CoreWebView2.NavigationStarting += (s, e) =>
        {
            var args = new FrameLoadStartEventArgs(true, e.Uri);

            m_parent.RaiseFrameLoadStart(args);

            e.Cancel = args.Cancel;
        };

        m_webView.CoreWebView2.NavigationCompleted += (s, e) =>
        {
            // Completion of the error page itself must not re-trigger error handling, which would
            // loop.
            if (m_inErrorState)
            {
                return;
            }

            // WebView2 also reports a failure if the navigation was cancelled or the connection was aborted.
            // This should not be considered a real error.
            if (!e.IsSuccess &&
                e.WebErrorStatus != CoreWebView2WebErrorStatus.OperationCanceled &&
                e.WebErrorStatus != CoreWebView2WebErrorStatus.ConnectionAborted) // Request was cancelled or aborted.
            {
                // Set before navigating so NavigateToCurrentAddress chooses the error page instead
                // of the failed address.
                m_inErrorState = true;
                // End-user navigation finished with error, navigate to error page.
                NavigateToCurrentAddress();
            }

            // Still raised for the failed navigation, with IsSuccess false, in addition to the
            // error redirect.
            m_parent.RaiseFrameLoaded(new FrameLoadedEventArgs(true, e.HttpStatusCode, e.IsSuccess));
        };
    }



    private void RegisterDotNetHostObjects()
    {
        if (!ValidateWebView())
            return;

        var args = new RegisterHostObjectsEventArgs();

        m_parent.RaiseRegisterHostObjects(args);

        // With no host objects, no frame handler or alias script is registered.
        if (args.HostObjects.Count > 0)
        {
            foreach (var item in args.HostObjects)
            {
                // CefSharp exposes bound objects as "window.boundObjectName", while WebView2 exposes them under
                // "window.chrome.webview.hostObjects". Some pages expect the CefSharp way, so the objects are also
                // registered in new frames of the main document's origin and, if enabled, aliased on the window object.
                m_webView.CoreWebView2.AddHostObjectToScript(item.Key, item.Value);
            }

            // Ensure any new frame from the main document's origin has the javascript objects register ahead of time.
            m_webView.CoreWebView2.FrameCreated += (s, e) =>
                                                     {
                                                         // Not the primary
                                                         if (e.Frame.FrameId == m_webView.CoreWebView2.FrameId)
                                                             return;

                                                         // Read at frame creation, so the allowed origin
                                                         // follows the top-level page current at that moment.
                                                         var origins = GetFrameHostObjectOrigins();
                                                         if (origins.Length == 0)
                                                             return;
                                                         foreach (var item in args.HostObjects)
                                                         {
                                                             e.Frame.AddHostObjectToScript(item.Key, item.Value, origins);
                                                         }
                                                     };

            // See the earlier comment, also expose those objects in the CefSharp way
            if(m_parent.Settings.CefSharpCompatibleObjectHosting)
                SetupCefSharpCompatibleObjectHosting(args.HostObjects);
        }
    }

    private string[] GetFrameHostObjectOrigins()
    {
        if (Uri.TryCreate(m_webView?.CoreWebView2?.Source, UriKind.Absolute, out var source) &&
            !string.IsNullOrEmpty(source.Host))
            return [source.GetLeftPart(UriPartial.Authority)];
        return [];
    }

    private async void SetupCefSharpCompatibleObjectHosting(IDictionary<string, object> hostObjects)
    {
        if (!hostObjects.Any())
            return;

        StringBuilder builder = new StringBuilder();
        foreach (var key in hostObjects.Keys)
        {
            // For key "api" this sets window.api to itself if already defined, otherwise to the
            // WebView2 host object proxy.
            builder.Append($"window.{key} = window.{key} ?? window.chrome?.webview?.hostObjects?.{key};");
        }

        // Applies to documents created after this point, not to the one currently loaded.
        await m_webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(builder.ToString());
    }


    private void SetupMessageHandlers()
    {
        if (!ValidateWebView())
            return;

        m_webView.WebMessageReceived += (s, e) =>
        {
            m_parent?.RaiseWebMessageReceived(new WebMessageReceivedEventArgs(e?.TryGetWebMessageAsString()));
        };
    }

    private void SetupRequestHandlers()
    {
        if (!ValidateWebView())
            return;

        // Add filter so we only capture http/https requests
        m_webView.CoreWebView2.AddWebResourceRequestedFilter(httpRequestedFilter, CoreWebView2WebResourceContext.All);

        // When request to web resources is detected
        m_webView.CoreWebView2.WebResourceRequested += (s, e) =>
        {
            try
            {
                // Get the request object
                CoreWebView2WebResourceRequest request = e.Request;
                if (request == null)
                    return;

                // Headers and body are copied out so the host can edit them without touching the
                // live request.
                var customizeArgs = request.ToCustomizeRequestEventArgs();
                m_parent.RaiseCustomizeRequest(customizeArgs);

                if (customizeArgs.Handled)
                {
                    request.Apply(customizeArgs);
                }

                // Cannot handle a resource handler if the response is set already
                if (e.Response != null)
                    return;

                var args = new ResourceHandlerRequestedEventArgs(request.Uri);

                m_parent.RaiseResourceHandlerRequested(args);

                if (args.Handled && File.Exists(args.ResourcePath))
                {
                    // Serves the file with status 200 and no extra headers; WebView2 reads and
                    // closes the opened stream.
                    e.Response = m_webView.CoreWebView2.Environment.CreateWebResourceResponse(
                        File.OpenRead(args.ResourcePath), 200, "OK", "");

                    if (args.AllowCors && e.Request.Headers.Contains("Origin"))
                    {
                        // Echoes the request's own origin, allowing exactly that caller rather
                        // than a wildcard.
                        var origin = e.Request.Headers.GetHeader("Origin");

                        // Set CORS headers
                        e.Response.Headers.AppendHeader("Access-Control-Allow-Origin", origin);
                    }
                }
            }
            catch (Exception)
            {
            }
        };
    }

    private void SetupCefSharpCompatibility() { }

    /// <summary>
    /// When browser initialization is completed, apply final configs here.
    /// </summary>
    private void ApplyBrowserSettings()
    {
        if (!ValidateWebView())
            return;

        // Configure browser features
        m_webView.CoreWebView2.Settings.IsReputationCheckingRequired = false;
        // The built-in error page is off so failures reach NavigationCompleted and this class's
        // own error page.
        m_webView.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;

        // Remove browser UI elements we don't want
        m_webView.CoreWebView2.Settings.IsStatusBarEnabled = false;
        m_webView.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
        m_webView.CoreWebView2.Settings.IsPasswordAutosaveEnabled = false;
        m_webView.CoreWebView2.Settings.IsGeneralAutofillEnabled = false;

        // Disable zoom
        m_webView.CoreWebView2.Settings.IsZoomControlEnabled = false;
        m_webView.CoreWebView2.Settings.IsPinchZoomEnabled = false;

        // Enable host objects and web messages
        m_webView.CoreWebView2.Settings.AreHostObjectsAllowed = true;
        m_webView.CoreWebView2.Settings.IsWebMessageEnabled = true;

        // Allow Context menu and DevTools for developers
        m_webView.CoreWebView2.Settings.AreDevToolsEnabled = WebBrowserControl.EnableDevTools;
        // Default menus stay enabled here; suppression is decided per request in
        // SetupContextMenuHandler.
        m_webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = true;
        m_webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = WebBrowserControl.EnableDevTools;

        // Set user-agent identification
        m_webView.CoreWebView2.Settings.UserAgent = m_parent.UserAgent;
    }

    /// <summary>
    /// Navigates to the currently requested address
    /// </summary>
    private void NavigateToCurrentAddress()
    {
        if (!ValidateWebView())
            return;

        if (m_inErrorState)
        {
            if (string.IsNullOrEmpty(m_errorPageAddress))
            {
                // Plain text fallback shown when no error page address is configured.
                m_webView.CoreWebView2.NavigateToString("Unable to load the requested page.");
            }
            else
            {
                // No need to validate here since we don't parse it. Otherwise, there are false positives with URIs with unregistered protocols.
                m_webView.CoreWebView2.Navigate(m_errorPageAddress);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(m_address))
            {
                // Make sure the address has an absolute URI format.
                var uri = new Uri(m_address);
                m_webView.CoreWebView2.Navigate(uri.AbsoluteUri);
            }
        }
    }

    private bool ValidateWebView()
    {
        // The WPF control exists before CoreWebView2 does, so both must be checked.
        return m_webView != null && m_webView.CoreWebView2 != null;
    }

    public void CloseBrowser(bool forceClose)
    {
        // forceClose has no effect; the control is always disposed.
        DisposeWebView();
    }
}
