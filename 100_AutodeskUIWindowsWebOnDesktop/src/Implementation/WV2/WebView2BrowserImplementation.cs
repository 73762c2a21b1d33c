/*
 * Hosts a WebView2 control inside a WebBrowserControl and turns its settings, scripting calls and
 * events into the parent's Raise... events. CreateControl only subscribes to the parent's Loaded
 * event. On load, the WebView2 is created, added to the parent's main panel and initialised
 * asynchronously through a static gate policy and a retry engine. After a successful
 * initialisation, ConfigureAndActivateWebView installs settings and handlers, reports the browser
 * as initialised and navigates to the stored address. Public members first check ValidateWebView,
 * so before CoreWebView2 exists they do nothing or return defaults. m_address, m_errorPageAddress
 * and m_inErrorState together decide what NavigateToCurrentAddress loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2;

internal class WebView2BrowserImplementation : IBrowserImplementation
{
    /// <summary>
    /// Set by CreateControl. It supplies the panel the WebView2 lives in, the settings and the user
    /// data folder, and it receives every raised event.
    /// </summary>
    private WebBrowserControl m_parent;
    /// <summary>
    /// Null until the parent's Loaded event fires, and null again after DisposeWebView.
    /// RecreateWebView replaces it between initialisation attempts.
    /// </summary>
    private WebView2 m_webView;
    private string m_address;
    private string m_errorPageAddress;
    /// <summary>
    /// Set when a main-frame navigation fails, the parent does not handle it, and it was not a
    /// cancellation. Only assigning Address clears it. While it is true, NavigateToCurrentAddress
    /// loads the error page and the navigation-completed handlers raise nothing.
    /// </summary>
    private bool m_inErrorState;
    /// <summary>
    /// Ensures the host-object alias script is added at most once per instance, even when
    /// ApplyHostObjects runs again on every navigation.
    /// </summary>
    private bool m_cefSharpScriptRegistered;
    /// <summary>
    /// Static, so a single policy object is shared by every browser instance in the process.
    /// </summary>
    private static readonly FirstInitializationGatePolicy _initGatePolicy =
        new FirstInitializationGatePolicy();

    /// <summary>
    /// Used only when UseSequentialFirstInit is set. Otherwise InitializeWithRetries passes 1.
    /// </summary>
    private const int MaxInitRetries = 3;
    /// <summary>
    /// The pattern covers both http and https URIs. It is registered for all resource contexts, so
    /// WebResourceRequested fires for those requests.
    /// </summary>
    private const string httpRequestedFilter = "http*://*";

    /// <summary>
    /// True when the installed runtime reports a non-empty version string. A missing runtime gives
    /// false instead of an exception.
    /// </summary>
    public bool IsRuntimeAvailable
    {
        get
        {
            try
            {
                return !string.IsNullOrEmpty(
                    CoreWebView2Environment.GetAvailableBrowserVersionString());
            }
            catch (WebView2RuntimeNotFoundException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// No WebView2 is built here; creation waits until the parent is loaded. Loaded can fire more
    /// than once, but CreateWebView ignores repeats while m_webView exists.
    /// </summary>
    public void CreateControl(WebBrowserControl parent)
    {
        m_parent = parent;
        m_parent.Loaded += (s, e) => CreateWebView();
    }

    public string Address
    {
        get => m_address;
        // Clearing the error state makes the new address load instead of the error page. If
        // CoreWebView2 is not ready yet, nothing navigates now, and ConfigureAndActivateWebView
        // later navigates to the stored value.
        set
        {
            m_address = value;
            m_inErrorState = false;
            NavigateToCurrentAddress();
        }
    }

    public void SetVirtualHostNameToFolderMapping(string hostName, string folderPath)
    {
        if (!ValidateWebView()) return;
        var uri = new Uri(hostName);
        m_webView.CoreWebView2.SetVirtualHostNameToFolderMapping(
            uri.Host, folderPath, CoreWebView2HostResourceAccessKind.Allow);
    }

    public Task ClearBrowsingDataAsync()
    {
        // Before initialisation there is nothing to clear, so an already completed task is
        // returned.
        if (!ValidateWebView()) return Task.CompletedTask;
        return m_webView.CoreWebView2.Profile.ClearBrowsingDataAsync();
    }

    public string ErrorPageAddress
    {
        get => m_errorPageAddress;
        // The page is navigated again only while the error page is showing, so the visible error
        // page follows the new address.
        set
        {
            m_errorPageAddress = value;
            if (m_inErrorState)
            {
                NavigateToCurrentAddress();
            }
        }
    }

    public System.Drawing.Color BackgroundColor
    {
        get
        {
            // Before the WebView exists, the getter returns opaque light grey and the setter is
            // ignored.
            if (!ValidateWebView()) return System.Drawing.Color.FromArgb(255, 204, 204, 204);
            return m_webView.DefaultBackgroundColor;
        }
        set
        {
            if (!ValidateWebView()) return;
            m_webView.DefaultBackgroundColor = value;
        }
    }

    public IntPtr WindowHandle
    {
        get
        {
            // Zero until the WebView2 control exists and CoreWebView2 is ready.
            if (!ValidateWebView()) return IntPtr.Zero;
            return m_webView.Handle;
        }
    }

    /// <summary>
    /// Returns the JSON-encoded result string from WebView2. Before initialisation the task holds
    /// null instead.
    /// </summary>
    public Task<string> ExecuteJavascript(string script)
    {
        if (!ValidateWebView()) return Task.FromResult<string>(null);
        return m_webView.CoreWebView2.ExecuteScriptAsync(script);
    }

    public void UpdateWindowPos()
    {
        if (!ValidateWebView()) return;
        m_webView.UpdateWindowPos();
    }

    /// <summary>
    /// The task's string is the script id assigned by WebView2, or null before initialisation.
    /// </summary>
    public Task<string> AddScriptToExecuteOnDocumentCreated(string script)
    {
        if (!ValidateWebView()) return Task.FromResult<string>(null);
        return m_webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
    }

    public void PostWebMessage(string message)
    {
        if (!ValidateWebView()) return;
        // The message is posted as a plain string, not JSON.
        m_webView.CoreWebView2.PostWebMessageAsString(message);
    }

    /// <summary>
    /// Needs no initialised WebView, so it can be called at any time.
    /// </summary>
    public IJavaScriptCallback CreateJavaScriptCallback(object callback)
    {
        return new global::Implementation.WV2.WebView2JavaScriptCallback(callback);
    }

    public SharedBuffer CreateSharedBuffer(long size)
    {
        // The size is checked before initialisation, so a bad size throws even when the method
        // would otherwise return null.
        if (size <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(size), 
                "Size must be greater than zero.");
        }

        if (!ValidateWebView()) return null;

        // The native buffer is kept as NativeHandle and its Close method as the release action.
        // PostSharedBufferToScript needs that handle to get the native object back.
        var nativeBuffer =
            m_webView.CoreWebView2.Environment.CreateSharedBuffer((ulong)size);
        return new SharedBuffer(
            nativeBuffer.Buffer,
            (long)nativeBuffer.Size,
            nativeBuffer,
            nativeBuffer.Close);
    }

    public void PostSharedBufferToScript(
        SharedBuffer buffer,
        SharedBufferAccess access,
        string additionalDataAsJson)
    {
        ArgumentNullException.ThrowIfNull(buffer);

        // Only buffers from CreateSharedBuffer in this class carry a CoreWebView2SharedBuffer as
        // their handle.
        if (buffer.NativeHandle is not CoreWebView2SharedBuffer nativeBuffer)
        {
            throw new ArgumentException(
                "The shared buffer was not created by this browser implementation.",
                nameof(buffer));
        }

        if (!ValidateWebView())
        {
            // Unlike most members, this one throws instead of silently doing nothing before
            // initialisation.
            throw new InvalidOperationException(
                "Web browser not initialized, cannot post shared buffer.");
        }

        m_webView.CoreWebView2.PostSharedBufferToScript(
            nativeBuffer,
            ToNativeAccess(access),
            additionalDataAsJson ?? string.Empty);
    }

    private static CoreWebView2SharedBufferAccess ToNativeAccess(
        SharedBufferAccess access)
    {
        // Any value other than ReadWrite becomes ReadOnly.
        return access == SharedBufferAccess.ReadWrite
            ? CoreWebView2SharedBufferAccess.ReadWrite
            : CoreWebView2SharedBufferAccess.ReadOnly;
    }

    private void CreateWebView()
    {
        // Guards against building a second control on a repeated Loaded event. InitWebView is
        // async void, so this call returns at its first await.
        if (m_webView == null)
        {
            m_webView = new WebView2();
            m_parent.m_mainPanel.Children.Add(m_webView);
            InitWebView();
        }
    }

    /// <summary>
    /// Hooks the containing window's Closing event so the WebView2 is disposed with the window. If
    /// the control is not hosted in a window, nothing is subscribed. Repeated subscriptions after a
    /// recreate only call DisposeWebView, which does nothing once m_webView is null.
    /// </summary>
    private void SetupCloseHandler()
    {
        if (m_parent == null) return;

        var window = System.Windows.Window.GetWindow(m_parent);
        if (window == null) return;

        window.Closing += (s, e) => DisposeWebView();
    }

    /// <summary>
    /// Null when no runtime is found. The value is passed along in the initialisation-changed and
    /// initialisation-failed events.
    /// </summary>
    private string BrowserVersion
    {
        get
        {
            try
            {
                return CoreWebView2Environment.GetAvailableBrowserVersionString();
            }
            catch (WebView2RuntimeNotFoundException)
            {
            }

            return null;
        }
    }

    /// <summary>
    /// Does nothing when there is no control. Otherwise it removes the control from the panel,
    /// disposes it, clears the field and raises IsBrowserInitializedChanged with false. It is
    /// reached from window closing, CloseBrowser, failed initialisation and unhandled process
    /// failures.
    /// </summary>
    private void DisposeWebView()
    {
        if (m_webView != null)
        {
            if (m_parent?.m_mainPanel != null)
            {
                m_parent.m_mainPanel.Children.Remove(m_webView);
            }

            m_webView.Dispose();
            m_webView = null;
            m_parent?.RaiseIsBrowserInitializedChanged(
                new IsBrowerInitializedChangedEventArgs(false, BrowserVersion));
        }
    }

    /// <summary>
    /// Because the method is async void, exceptions cannot reach a caller and are caught here. A
    /// cancellation or any other exception leaves success false, so the control is disposed.
    /// </summary>
    private async void InitWebView()
    {
        var success = false;

        try
        {
            // The gate receives the sequential-first-init flag and the delegate that runs the
            // attempts.
            success = await _initGatePolicy.ExecuteAsync(
                WebBrowserControl.UseSequentialFirstInit,
                InitializeWithRetries);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception)
        {
        }

        if (!success)
        {
            DisposeWebView();
        }
    }

    private Task<bool> InitializeWithRetries()
    {
        // With sequential first init, RetryEngine gets up to three attempts, with PrepareForRetry
        // as the step between them. Without it, it gets one attempt.
        var maxRetries = WebBrowserControl.UseSequentialFirstInit
            ? MaxInitRetries
            : 1;

        return RetryEngine.ExecuteAsync(
            maxRetries,
            AttemptInitialization,
            PrepareForRetry);
    }

    private async Task<bool> AttemptInitialization(int attempt)
    {
        // In sequential mode, an unloaded parent ends the attempt with a cancellation. That
        // cancellation surfaces in InitWebView and leads to DisposeWebView.
        if (WebBrowserControl.UseSequentialFirstInit
            && !IsParentValid())
        {
            throw new OperationCanceledException();
        }

        // ConfigureAwait(true) keeps the continuation on the UI context, which the WPF control
        // requires.
        var success = await TryInitializeWebViewAsync()
            .ConfigureAwait(true);

        return success;
    }

    private async Task PrepareForRetry(int attempt)
    {
        // The parent is checked both before and after the 500 ms wait, because it can be unloaded
        // while the task is waiting.
        if (!IsParentValid())
        {
            throw new OperationCanceledException();
        }

        // The next attempt starts on a fresh WebView2 rather than the one that failed.
        RecreateWebView();
        await Task.Delay(500);

        if (!IsParentValid())
        {
            throw new OperationCanceledException();
        }
    }

    private void RecreateWebView()
    {
        if (m_webView != null)
        {
            // The panel is used without a null check because IsParentValid has just confirmed it.
            m_parent.m_mainPanel.Children.Remove(m_webView);
            m_webView.Dispose();
            m_webView = null;
        }

        m_webView = new WebView2();
        m_parent.m_mainPanel.Children.Add(m_webView);
    }

    /// <summary>
    /// Awaits EnsureCoreWebView2Async and then the completion source, which the
    /// initialization-completed handler fills. The result therefore reflects both the runtime
    /// start-up and ConfigureAndActivateWebView. Failures are reported through
    /// BrowserInitializationFailed together with the runtime version.
    /// </summary>
    private async Task<bool> TryInitializeWebViewAsync()
    {
        Exception initException = null;
        var initCompletionSource = new TaskCompletionSource<bool>();

        void OnInitializationCompleted(
            object sender,
            CoreWebView2InitializationCompletedEventArgs e)
        {
            // TrySetResult is used so that whichever path completes the task first wins, and later
            // completions do not throw.
            if (!e.IsSuccess)
            {
                initException = e.InitializationException;
                initCompletionSource.TrySetResult(false);
                return;
            }

            try
            {
                ConfigureAndActivateWebView();
                initCompletionSource.TrySetResult(true);
            }
            catch (Exception exception)
            {
                initException = exception;
                initCompletionSource.TrySetResult(false);
            }
        }

        // The handler is removed in the finally block, so handlers do not pile up across attempts.
        m_webView.CoreWebView2InitializationCompleted +=
            OnInitializationCompleted;

        try
        {
            // Extra command-line arguments come from the static AdditionalBrowserArguments.
            var options = new CoreWebView2EnvironmentOptions(
                WebBrowserControl.AdditionalBrowserArguments);

            // A null executable folder selects the installed runtime. The user data folder comes
            // from the parent.
            var environment =
                await CoreWebView2Environment.CreateAsync(
                    null,
                    m_parent.GetUserFolderPath(),
                    options);

            await m_webView.EnsureCoreWebView2Async(environment);

            var success = await initCompletionSource.Task;

            // A failure is reported only when an exception was recorded, either from WebView2 or
            // from configuration.
            if (!success && initException != null)
            {
                m_parent.RaiseBrowserInitializationFailed(
                    new BrowserInitializationFailedArgs(
                        initException,
                        BrowserVersion));
            }

            return success;
        }
        catch (Exception exception)
        {
            // Catches failures from environment creation or EnsureCoreWebView2Async. Completing
            // the source keeps the handler from blocking on a task that never finishes.
            m_parent.RaiseBrowserInitializationFailed(
                new BrowserInitializationFailedArgs(
                    exception,
                    BrowserVersion));

            initCompletionSource.TrySetResult(false);
            return false;
        }
        finally
        {
            m_webView.CoreWebView2InitializationCompleted -=
                OnInitializationCompleted;
        }
    }

    /// <summary>
    /// Settings are applied first, then handlers, then the initialised event, and navigation comes
    /// last, so the first page load sees the registered handlers and host objects. SetupAutomation
    /// and SetupCefSharpCompatibility are async void and return here at their await, so the
    /// sequence continues while their scripts are still being added.
    /// </summary>
    private void ConfigureAndActivateWebView()
    {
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

        m_parent.RaiseIsBrowserInitializedChanged(
            new IsBrowerInitializedChangedEventArgs(true, BrowserVersion));

        NavigateToCurrentAddress();
    }

    private void SetupPermission()
    {
        if (!ValidateWebView()) return;

        m_webView.CoreWebView2.PermissionRequested += (s, e) =>
        {
            // Only multiple automatic downloads are granted, and the grant is not saved to the
            // profile. All other permission kinds keep the default handling.
            if (e.PermissionKind == CoreWebView2PermissionKind.MultipleAutomaticDownloads)
            {
                e.State = CoreWebView2PermissionState.Allow;
                e.SavesInProfile = false;
            }
        };
    }

    private void SetupContextMenuHandler()
    {
        if (!ValidateWebView()) return;

        // The parent gets the first chance to handle the menu. If it does not, the default menu
        // stays unless context menus and dev tools are both disabled.
        m_webView.CoreWebView2.ContextMenuRequested += (s, e) =>
        {
            // Fire the event to allow custom context menu handling
            var eventArgs = new ContextMenuRequestedEventArgs();
            m_parent.RaiseContextMenuRequested(eventArgs);

            // If the user handled the event, suppress the default browser context menu
            if (eventArgs.Handled)
            {
                e.Handled = true;
                return;
            }

            // If context menus are disabled and dev tools are disabled, 
            // suppress the default browser context menu
            if (!m_parent.Settings.EnableContextMenu && !WebBrowserControl.EnableDevTools)
            {
                e.Handled = true;
            }
        };
    }

    private void SetupKeyboardHandler()
    {
        if (!ValidateWebView()) return;

        // Handled on the WPF control's PreviewKeyDown. Marking the key as handled stops further
        // processing of F5.
        m_webView.PreviewKeyDown += (s, e) =>
        {
            // Reload the page on F5
            if (e.Key == Key.F5)
            {
                m_webView.Reload();
                e.Handled = true;
            }
        };
    }

    private async void SetupAutomation()
    {
        if (!ValidateWebView()) return;

        // Exposes an AutomationHost to page script under this name. The embedded script is then
        // added to run in every new document.
        m_webView.CoreWebView2.AddHostObjectToScript("__automationClient",
            new AutomationHost(m_parent));

        string scriptContent = ResourceUtils.LoadEmbededResource(
            "Autodesk.UI.Windows.WebOnDesktop.Controls.AutomationScript.js");
        await m_webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(scriptContent);
    }

    private void SetupErrorHandlers()
    {
        if (!ValidateWebView()) return;

        // The parent receives the converted failure. If it does not handle it, the control is
        // disposed, which raises initialised false. CreateWebView then finds m_webView null,
        // builds a new control and initialises it again.
        m_webView.CoreWebView2.ProcessFailed += (s, e) =>
        {
            var kind = ConvertProcessFailedKind(e.ProcessFailedKind);
            var args = new ProcessFailedEventArgs(kind, e.ProcessDescription, e.ExitCode);

            m_parent.RaiseProcessFailed(args);

            if (args.Handled)
                return;

            // If the application doesn't handle the process failure, 
            // attempt to recreate the WebView as a last resort
            DisposeWebView();
            CreateWebView();
        };
    }

    private static BrowserProcessFailedKind ConvertProcessFailedKind(
        CoreWebView2ProcessFailedKind kind)
    {
        // Any kind not listed maps to Unknown.
        switch (kind)
        {
            case CoreWebView2ProcessFailedKind.BrowserProcessExited:
                return BrowserProcessFailedKind.BrowserProcessExited;
            case CoreWebView2ProcessFailedKind.RenderProcessExited:
                return BrowserProcessFailedKind.RenderProcessExited;
            case CoreWebView2ProcessFailedKind.RenderProcessUnresponsive:
                return BrowserProcessFailedKind.RenderProcessUnresponsive;
            case CoreWebView2ProcessFailedKind.FrameRenderProcessExited:
                return BrowserProcessFailedKind.FrameRenderProcessExited;
            case CoreWebView2ProcessFailedKind.GpuProcessExited:
                return BrowserProcessFailedKind.GpuProcessExited;
            case CoreWebView2ProcessFailedKind.UtilityProcessExited:
                return BrowserProcessFailedKind.UtilityProcessExited;
            default:
                return BrowserProcessFailedKind.Unknown;
        }
    }

    private void SetupDownloadHandlers()
    {
        if (!ValidateWebView()) return;

        // The parent sees the proposed path split into file and folder, and can change either one
        // or cancel. The two parts are recombined into ResultFilePath. Setting Handled hides
        // WebView2's default download UI.
        m_webView.CoreWebView2.DownloadStarting += (s, e) =>
        {
            var args = new DownloadStartingEventArgs();
            // For example, "C:\Downloads\report.pdf" gives FileName "report.pdf" and FolderName
            // "C:\Downloads".
            args.FileName = Path.GetFileName(e.ResultFilePath);
            args.FolderName = Path.GetDirectoryName(e.ResultFilePath);

            m_parent.RaiseDownloadStarting(args);
            if (args.Cancel)
            {
                e.Cancel = true;
                e.Handled = true;
                return;
            }

            e.ResultFilePath = Path.Combine(args.FolderName, args.FileName);
            e.Handled = true;

            var currentDownload = e.DownloadOperation;
            // StateChanged also fires for other states, but only Completed raises
            // DownloadFinished, using the final path.
            currentDownload.StateChanged += (o, o1) =>
            {
                if (currentDownload.State == CoreWebView2DownloadState.Completed)
                {
                    string fileName = Path.GetFileName(currentDownload.ResultFilePath);
                    string folderName = Path.GetDirectoryName(
                        currentDownload.ResultFilePath);
                    var finishedArgs = new DownloadFinishedEventArgs(fileName, folderName);
                    m_parent.RaiseDownloadFinished(finishedArgs);
                }
            };
        };
    }

    private void SetupNavigationHandlers()
    {
        if (!ValidateWebView()) return;

        // Main-frame handlers are attached to CoreWebView2. Child frames get their own handlers as
        // they are created.
        m_webView.CoreWebView2.FrameCreated += 
            OnChildFrameCreated;
        m_webView.CoreWebView2.NewWindowRequested += 
            OnNewWindowRequested;
        m_webView.CoreWebView2.NavigationStarting += 
            OnMainNavigationStarting;
        m_webView.CoreWebView2.NavigationCompleted += 
            OnMainNavigationCompleted;
    }

    private void OnChildFrameCreated(
        object sender,
        CoreWebView2FrameCreatedEventArgs frameCreatedEventArgs)
    {
        // Each new frame gets its own start and completion handlers.
        frameCreatedEventArgs.Frame.NavigationStarting +=
            OnChildFrameNavigationStarting;
        frameCreatedEventArgs.Frame.NavigationCompleted +=
            OnChildFrameNavigationCompleted;
    }

    private void OnChildFrameNavigationStarting(
        object sender,
        CoreWebView2NavigationStartingEventArgs e)
    {
        if (e.NavigationId == m_webView.CoreWebView2.FrameId)
            return;

        // Child-frame events carry false as the main-frame flag. The parent's Cancel is copied
        // back, so the parent can block an iframe navigation.
        var args = new FrameLoadStartEventArgs(false, e.Uri);
        m_parent.RaiseFrameLoadStart(args);
        e.Cancel = args.Cancel;
    }

    private void OnChildFrameNavigationCompleted(
        object sender,
        CoreWebView2NavigationCompletedEventArgs e)
    {
        // Like the main frame, child frames report nothing while the error page is showing.
        if (m_inErrorState || e.NavigationId == m_webView.CoreWebView2.FrameId)
            return;

        m_parent.RaiseFrameLoaded(
            new FrameLoadedEventArgs(false,
                e.HttpStatusCode,
                e.IsSuccess));
    }

    private void OnNewWindowRequested(
        object sender, 
        CoreWebView2NewWindowRequestedEventArgs e)
    {
        var args = new NewWindowRequestedEventArgs(e.Uri);
        m_parent.RaiseNewWindowRequested(args);
        // When the parent leaves the request unhandled, WebView2's default new-window behaviour
        // applies.
        e.Handled = args.Handled;
    }

    private void OnMainNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
        // Host objects are requested and added again before each main navigation. Passing false
        // avoids attaching another FrameCreated handler each time.
        if (m_parent.Settings.ReapplyHostObjectsOnNavigation)
        {
            ApplyHostObjects(false);
        }

        var args = new FrameLoadStartEventArgs(true, e.Uri);
        m_parent.RaiseFrameLoadStart(args);
        e.Cancel = args.Cancel;
    }

    private void OnMainNavigationCompleted(
        object sender, 
        CoreWebView2NavigationCompletedEventArgs e)
    {
        // Skips the completion of the error-page navigation itself, so a failing error page cannot
        // trigger another error navigation.
        if (m_inErrorState) return;

        if (!e.IsSuccess)
        {
            // The reported address is the requested m_address, and the WebView2 status is mapped
            // to a category plus its raw code.
            var args = new LoadErrorEventArgs(
                true, m_address,
                GetWebErrorStatus(e.WebErrorStatus));

            m_parent.RaiseLoadError(args);
            // Cancelled navigations never switch to the error page. The built-in error page is
            // disabled in ApplyBrowserSettings, so this path is the only error display.
            if (!args.Handled &&
                e.WebErrorStatus != CoreWebView2WebErrorStatus.OperationCanceled)
            {
                m_inErrorState = true;
                NavigateToCurrentAddress();
            }
        }

        // FrameLoaded is still raised for the failed navigation, with IsSuccess false.
        m_parent.RaiseFrameLoaded(
            new FrameLoadedEventArgs(
                true,
                e.HttpStatusCode,
                e.IsSuccess));
    }

    private void RegisterDotNetHostObjects()
    {
        if (!ValidateWebView()) return;
        
        // The first registration also attaches frame forwarding.
        ApplyHostObjects(true);
    }

    private void ApplyHostObjects(bool wireFrameForwarding)
    {
        if (!ValidateWebView()) return;
        
        var args = new RegisterHostObjectsEventArgs();
        // The parent fills the dictionary in its RegisterHostObjects handler, and each key becomes
        // the script name of its object.
        m_parent.RaiseRegisterHostObjects(args);

        // With an empty dictionary, neither frame forwarding nor the alias script is set up.
        if (args.HostObjects.Count == 0)
            return;

        foreach (var host in args.HostObjects)
        {
            m_webView.CoreWebView2.AddHostObjectToScript(host.Key, host.Value);
        }

        if (wireFrameForwarding)
        {
            m_webView.CoreWebView2.FrameCreated += (s, e) =>
            {
                if (e.Frame.FrameId == m_webView.CoreWebView2.FrameId)
                    return;

                if (!Uri.TryCreate(m_webView.CoreWebView2.Source, UriKind.Absolute, out var pageUri))
                    return;
                var pageOrigin = pageUri.GetLeftPart(UriPartial.Authority);
                if (string.IsNullOrEmpty(pageOrigin))
                    return;

                var hostArgs = new RegisterHostObjectsEventArgs();
                m_parent.RaiseRegisterHostObjects(hostArgs);
                foreach (var host in hostArgs.HostObjects)
                {
                    e.Frame.AddHostObjectToScript(host.Key, host.Value, [pageOrigin]);
                }
            };
        }

        // Aliases are written only when the parent's settings ask for the compatibility mode.
        if (m_parent.Settings.CefSharpCompatibleObjectHosting)
        {
            SetupCefSharpCompatibleObjectHosting(args.HostObjects);
        }
    }

    /// <summary>
    /// Builds one statement per host name. For example, "bridge" gives window.bridge =
    /// window.bridge ?? window.chrome?.webview?.hostObjects?.bridge;, so page code can use the name
    /// directly. The flag is set only after the script is added, and names from later calls are not
    /// added.
    /// </summary>
    private async void SetupCefSharpCompatibleObjectHosting(IDictionary<string, object> hostObjects)
    {
        if (!hostObjects.Any() || m_cefSharpScriptRegistered)
            return;

        var script = new StringBuilder();

        foreach (var hostObject in hostObjects.Keys)
        {
            script.Append($"window.{hostObject} = window.{hostObject} ?? window.chrome?.webview?.hostObjects?.{hostObject};");
        }

        await m_webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(
            script.ToString());

        m_cefSharpScriptRegistered = true;
    }

    private void SetupMessageHandlers()
    {
        if (!ValidateWebView()) return;

        // The message text is read with TryGetWebMessageAsString, and attached objects are
        // converted by CreateAdditionalObjects.
        m_webView.WebMessageReceived += (s, e) =>
        {
            m_parent?.RaiseWebMessageReceived(new WebMessageReceivedEventArgs(
                e?.TryGetWebMessageAsString(),
                CreateAdditionalObjects(e)));
        };
    }

    private static IReadOnlyList<WebMessageAdditionalObject> CreateAdditionalObjects(
        CoreWebView2WebMessageReceivedEventArgs args)
    {
        // Null arguments or no attached objects give an empty list rather than null.
        if (args?.AdditionalObjects == null)
            return Array.Empty<WebMessageAdditionalObject>();

        return args.AdditionalObjects
            .Select(CreateAdditionalObject)
            .ToList();
    }

    private static WebMessageAdditionalObject CreateAdditionalObject(
        object additionalObject)
    {
        // A null entry becomes a null object, a CoreWebView2File becomes its file path, and
        // anything else becomes an unknown object.
        if (additionalObject == null)
            return new WebMessageNullObject();

        if (additionalObject is CoreWebView2File file)
            return new WebMessageFileObject(file.Path);

        return new WebMessageUnknownObject();
    }

    private void SetupRequestHandlers()
    {
        if (!ValidateWebView()) return;
        
        m_webView.CoreWebView2.AddWebResourceRequestedFilter(httpRequestedFilter,
            CoreWebView2WebResourceContext.All);

        // The parent first gets to edit the request. If no response exists after that, it can
        // supply a local file. An existing file is served with status 200 and no extra headers.
        // With AllowCors set and an Origin header present, that origin is echoed in
        // Access-Control-Allow-Origin. Any exception ends handling for that request.
        m_webView.CoreWebView2.WebResourceRequested += (s, e) =>
        {
            try
            {
                var webRequest = e.Request;
                if (webRequest == null)
                    return;

                var args = webRequest.ToCustomizeRequestEventArgs();
                m_parent.RaiseCustomizeRequest(args);

                if (args.Handled)
                {
                    webRequest.Apply(args);
                }

                if(e.Response != null)
                    return;

                var resourceHandlerArgs = new ResourceHandlerRequestedEventArgs(
                    webRequest.Uri);
                m_parent.RaiseResourceHandlerRequested(resourceHandlerArgs);

                if (resourceHandlerArgs.Handled && File.Exists(resourceHandlerArgs.ResourcePath))
                {
                    e.Response = m_webView.CoreWebView2.Environment.CreateWebResourceResponse(
                        File.OpenRead(resourceHandlerArgs.ResourcePath),
                        200,
                        "OK",
                        "");

                    if (resourceHandlerArgs.AllowCors && e.Request.Headers.Contains("Origin"))
                    {
                        e.Response.Headers.AppendHeader("Access-Control-Allow-Origin",
                            e.Request.Headers.GetHeader("Origin"));
                    }
                }
            }
            catch (Exception)
            {
            }
        };
    }

    private async void SetupCefSharpCompatibility()
    {
        // There is no ValidateWebView check here; the method relies on being called from
        // ConfigureAndActivateWebView after initialisation succeeds.
        string scriptContent = ResourceUtils.LoadEmbededResource(
            "Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2.CefSharpCompatibilityScript.js");
        await m_webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(scriptContent);
    }

    private void ApplyBrowserSettings()
    {
        if (!ValidateWebView()) return;

        // Host objects and web messages are enabled because the host-object registration and
        // message handlers depend on them. Dev tools and browser accelerator keys follow
        // EnableDevTools, and the user agent comes from the parent.
        m_webView.CoreWebView2.Settings.IsReputationCheckingRequired = false;
        m_webView.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;
        m_webView.CoreWebView2.Settings.IsStatusBarEnabled = false;
        m_webView.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
        m_webView.CoreWebView2.Settings.IsPasswordAutosaveEnabled = false;
        m_webView.CoreWebView2.Settings.IsGeneralAutofillEnabled = false;
        m_webView.CoreWebView2.Settings.IsZoomControlEnabled = false;
        m_webView.CoreWebView2.Settings.IsPinchZoomEnabled = false;
        m_webView.CoreWebView2.Settings.AreHostObjectsAllowed = true;
        m_webView.CoreWebView2.Settings.IsWebMessageEnabled = true;
        m_webView.CoreWebView2.Settings.AreDevToolsEnabled = WebBrowserControl.EnableDevTools;
        m_webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = true;
        m_webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = 
            WebBrowserControl.EnableDevTools;
        m_webView.CoreWebView2.Settings.UserAgent = m_parent.UserAgent;
    }

    private void NavigateToCurrentAddress()
    {
        if (!ValidateWebView()) return;

        // The error state takes priority. With no error page address, an inline text page is shown
        // instead.
        if (m_inErrorState)
        {
            if (string.IsNullOrEmpty(m_errorPageAddress))
            {
                m_webView.CoreWebView2.NavigateToString("Unable to load the requested page.");
            }
            else
            {
                m_webView.CoreWebView2.Navigate(m_errorPageAddress);
            }
            return;
        }
        
        // An empty address does nothing. Any other address must be absolute, or the Uri
        // constructor throws; the Address setter passes that exception to its caller.
        if (!string.IsNullOrEmpty(m_address))
        {
            var uri = new Uri(m_address, true);
            m_webView.CoreWebView2.Navigate(uri.AbsoluteUri);
        }
    }

    private bool ValidateWebView()
    {
        // CoreWebView2 stays null until EnsureCoreWebView2Async completes, so both objects must
        // exist.
        return m_webView != null && m_webView.CoreWebView2 != null;
    }

    private bool IsParentValid()
    {
        // Lets initialisation attempts stop once the parent is unloaded or has no panel.
        return m_parent != null && m_parent.IsLoaded && m_parent.m_mainPanel != null;
    }

    public void CloseBrowser(bool forceClose)
    {
        // Disposes the control at once and raises initialised false.
        DisposeWebView();
    }

    /// <summary>
    /// Groups related WebView2 errors into categories; for example, Timeout, Disconnected and
    /// CannotConnect all become ConnectionUnavailable. The raw numeric code is kept, so callers can
    /// still tell them apart.
    /// </summary>
    private static WebErrorStatus GetWebErrorStatus(CoreWebView2WebErrorStatus error)
    {
        WebErrorCategory category;

        switch (error)
        {
            case CoreWebView2WebErrorStatus.OperationCanceled:
                category = WebErrorCategory.OperationCanceled;
                break;

            case CoreWebView2WebErrorStatus.Timeout:
            case CoreWebView2WebErrorStatus.Disconnected:
            case CoreWebView2WebErrorStatus.CannotConnect:
                category = WebErrorCategory.ConnectionUnavailable;
                break;

            case CoreWebView2WebErrorStatus.ConnectionAborted:
                category = WebErrorCategory.ConnectionInterrupted;
                break;

            case CoreWebView2WebErrorStatus.ConnectionReset:
                category = WebErrorCategory.ConnectionReset;
                break;

            case CoreWebView2WebErrorStatus.HostNameNotResolved:
                category = WebErrorCategory.HostResolutionError;
                break;

            case CoreWebView2WebErrorStatus.CertificateCommonNameIsIncorrect:
            case CoreWebView2WebErrorStatus.CertificateExpired:
            case CoreWebView2WebErrorStatus.CertificateRevoked:
            case CoreWebView2WebErrorStatus.CertificateIsInvalid:
                category = WebErrorCategory.CertificateError;
                break;

            case CoreWebView2WebErrorStatus.ServerUnreachable:
                category = WebErrorCategory.ServerUnreachable;
                break;

            case CoreWebView2WebErrorStatus.ErrorHttpInvalidServerResponse:
                category = WebErrorCategory.ProtocolError;
                break;

            default:
                category = WebErrorCategory.Unknown;
                break;
        }

        return new WebErrorStatus(category, (int)error);
    }
}
