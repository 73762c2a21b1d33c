/*
 * A WPF UserControl that hosts a browser backend. The constructor puts a Grid in its content,
 * stores the settings, creates a WebView2 implementation and asks it to build itself into this
 * control. Almost every public property and method forwards to that implementation, and the
 * internal Raise methods let the implementation pass browser events on to subscribers. User data
 * paths combine a static root with a per-instance profile name. The automation helpers encode
 * arguments into a call to a page-side hook object; the waiting variant polls that hook while
 * pumping the WPF dispatcher, so the UI thread keeps processing messages.
 */
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Autodesk.UI.Windows.WebOnDesktop.Implementation;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class WebBrowserControl : UserControl
{
    // Implementation of this class' functionality, either using WebView2 or CEF.
    private IBrowserImplementation m_implementation;

    /// <summary>
    /// Supplied once at construction; the parameterless constructor passes a default settings
    /// instance.
    /// </summary>
    public WebBrowserControlSettings Settings { get; }

    public WebBrowserControl() : this(new WebBrowserControlSettings())
    {
    }

    /// <summary>
    /// Becomes this control's Content in the constructor, before the implementation is created.
    /// </summary>
    public Grid m_mainPanel { get; } = new Grid();

    public static string AdditionalBrowserArguments { get; set; } = "";

    public static bool UseSequentialFirstInit { get; set; } = false;

    public string UserAgent { get; set; } = "";
    /// <summary>
    /// Profile name GetUserFolderPath uses whenever ProfileName is null.
    /// </summary>
    private readonly string defaultProfileName = "WebBrowserControl";

    /// <summary>
    /// AutomationHost checks this on the dispatcher before raising DomElementEvent; setting it to
    /// false drops reports from page script.
    /// </summary>
    public bool EnableDomElementEvents { get; set; } = true;
    /// <summary>
    /// Bubbling routed event, so handlers on any ancestor element also receive DomElement events
    /// raised on this control.
    /// </summary>
    public static readonly RoutedEvent DomElementEventEvent = EventManager.RegisterRoutedEvent(
        "DomElementEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WebBrowserControl));

    public WebBrowserControl(WebBrowserControlSettings settings)
    {
        // Content is set first so the panel is already in place when the implementation's
        // CreateControl receives this control.
        Content = m_mainPanel;

        Settings = settings;

        // Could swtich Chrome or Edge (or other?) implementation
        m_implementation = new Implementation.WV2.WebView2BrowserImplementation();
        // The implementation is created and attached here, so every forwarding member below relies
        // on it being non-null.
        m_implementation.CreateControl(this);
    }

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        // The null check covers a null settings argument. Repositioning happens only when
        // UpdatePosInResize is enabled, and it runs before the base handling.
        if (Settings != null && Settings.UpdatePosInResize == true)
        {
            UpdateWindowPos();
        }
        base.OnRenderSizeChanged(sizeInfo);
    }

    /// <summary>
    /// Gets or sets the address (URL) to load.
    /// </summary>
    public string Address
    {
        get
        {
            return m_implementation.Address;
        }
        set
        {
            m_implementation.Address = value;
        }
    }

    public void SetVirtualHostNameToFolderMapping(string hostName, string folderPath)
    {
        m_implementation.SetVirtualHostNameToFolderMapping(hostName, folderPath);
    }
    
    public Task ClearBrowsingDataAsync() => m_implementation.ClearBrowsingDataAsync();
    
    /// <summary>
    /// Get the browser window handle.
    /// </summary>
    public IntPtr GetWindowHandle()
    {
        return m_implementation.WindowHandle;
    }

    public Color BackgroundColor
    {
        get
        {
            return m_implementation.BackgroundColor;
        }
        set
        {
            m_implementation.BackgroundColor = value;
        }
    }

    public string ErrorPageAddress
    {
        get
        {
            return m_implementation.ErrorPageAddress;
        }
        set
        {
            m_implementation.ErrorPageAddress = value;
        }
    }

    public string? ProfileName
    {
        get;
        set;
    }

    public Task<string> ExecuteJavascript(string script)
    {
        return m_implementation.ExecuteJavascript(script);
    }

    #region Non-essential functionality to be removed from public interface.

    /// <summary>
    /// Manually updates the web resource window position of the web platform wihtin the host application main window.
    /// Called internally as part of setup, but can also be called from an external code to
    /// manually adjust to changed main window - e.g. on top of OnRenderSizeChanged.
    /// </summary>
    public void UpdateWindowPos()
    {
        m_implementation.UpdateWindowPos();
    }

    public Task<string> AddScriptToExecuteOnDocumentCreated(string script)
    {
        return m_implementation.AddScriptToExecuteOnDocumentCreated(script);
    }

    public void PostWebMessage(string message)
    {
        m_implementation.PostWebMessage(message);
    }

    /// <summary>
    /// The result is nullable, so callers must handle a null buffer.
    /// </summary>
    public SharedBuffer? CreateSharedBuffer(long size)
    {
        return m_implementation.CreateSharedBuffer(size);
    }

    public void PostSharedBufferToScript(SharedBuffer buffer, SharedBufferAccess access, string additionalDataAsJson)
    {
        m_implementation.PostSharedBufferToScript(buffer, access, additionalDataAsJson);
    }

    public void CloseBrowser(bool forceClose)
    {
        m_implementation.CloseBrowser(forceClose);
    }

    // Can be supplied before Initialize is called. Flags can be provided for both WebView2 and CefSharp.
    // Specifically for WebView2, if this is an empty/null string, the CoreWebView2Environment will generate this automatically.
    public static string? UserDataFolderRoot { get; set; }

    /// <summary>
    /// Returns LocalApplicationData joined with the current process name; for example, a process
    /// named App gives &lt;LocalAppData&gt;\App.
    /// </summary>
    private string GetDefaultUserDataRoot()
    {
        string exeName = Process.GetCurrentProcess().ProcessName;
        string localPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        return localPath + "\\" + exeName;
    }

    /// <summary>
    /// Joins the root and the profile with backslashes. With no root and no ProfileName set, a
    /// process named App yields &lt;LocalAppData&gt;\App\WebBrowserControl.
    /// </summary>
    internal string GetUserFolderPath()
    {
        // Only null falls back to the default root; an empty string is used as it is.
        string root = UserDataFolderRoot ?? GetDefaultUserDataRoot();
        string user = ProfileName ?? defaultProfileName;
        return root + "\\" + user;
    }
    // Set to true to enable DevTools to be shown through context menu;
    // For CefSharp, dev tools cannot be set until browser is initialized.
    // public but currently unused
    public static bool EnableDevTools { get; set; }

    /// Events


    public event EventHandler<RegisterHostObjectsEventArgs>? RegisterHostObjects;

    // Can ignore application-wide when handling in this control.
    public event EventHandler<CustomizeRequestEventArgs>? CustomizeRequest;
    public event EventHandler<DownloadStartingEventArgs>? DownloadStarting;
    public event EventHandler<DownloadFinishedEventArgs>? DownloadFinished;

    ///////

    // Internal to this control; represents the action of creating a new tab window,
    // either WebBrowserControl or when normal navigation action is requested (within main pane).
    public event EventHandler<NewWindowRequestedEventArgs>? NewWindowRequested;
    public event EventHandler<ResourceHandlerRequestedEventArgs>? ResourceHandlerRequested;
    
    // Create custom context menu
    public event EventHandler<ContextMenuRequestedEventArgs>? ContextMenuRequested;

    public event EventHandler<WebMessageReceivedEventArgs>? WebMessageReceived;

    /////

    public event EventHandler<DragEnterEventArgs>? OnDragEntered;
    public event EventHandler<FrameLoadStartEventArgs>? FrameLoadStart;
    public event EventHandler<FrameLoadedEventArgs>? FrameLoaded;
    public event EventHandler<BrowserInitializationFailedArgs>? BrowserInitializationFailed;

    /// <summary>
    /// Occurs when the browser initialization status has changed.
    /// </summary>
    public event EventHandler<IsBrowerInitializedChangedEventArgs>? IsBrowserInitializedChanged;

    public event EventHandler<PopupEventArgs>? OnBeforePopup;
    public event EventHandler<ProcessFailedEventArgs>? ProcessFailed;

    public event EventHandler<LoadErrorEventArgs>? LoadError;

    // Internal
    public event RoutedEventHandler DomElementEvent
    {
        // Handlers are stored by the WPF routed event system rather than in a delegate field, so
        // AutomationHost's RaiseEvent call reaches them.
        add { AddHandler(DomElementEventEvent, value); }
        remove { RemoveHandler(DomElementEventEvent, value); }
    }

    #endregion

    #region Internal methods and event helpers (used or to be used by the implementation classes).

    /// <summary>
    /// Each Raise method invokes subscribers synchronously on the calling thread, with this control
    /// as sender. Results a handler sets on args, such as Handled or Cancel, are therefore visible
    /// in that object as soon as the call returns.
    /// </summary>
    internal void RaiseRegisterHostObjects(RegisterHostObjectsEventArgs args)
    {
        RegisterHostObjects?.Invoke(this, args);
    }

    internal void RaiseCustomizeRequest(CustomizeRequestEventArgs args)
    {
        CustomizeRequest?.Invoke(this, args);
    }

    internal void RaiseDownloadStarting(DownloadStartingEventArgs args)
    {
        DownloadStarting?.Invoke(this, args);
    }

    internal void RaiseDownloadFinished(DownloadFinishedEventArgs args)
    {
        DownloadFinished?.Invoke(this, args);
    }

    internal void RaiseNewWindowRequested(NewWindowRequestedEventArgs args)
    {
        NewWindowRequested?.Invoke(this, args);
    }

    internal void RaiseResourceHandlerRequested(ResourceHandlerRequestedEventArgs args)
    {
        ResourceHandlerRequested?.Invoke(this, args);
    }

    internal void RaiseContextMenuRequested(ContextMenuRequestedEventArgs args)
    {
        ContextMenuRequested?.Invoke(this, args);
    }

    internal void RaiseWebMessageReceived(WebMessageReceivedEventArgs args)
    {
        WebMessageReceived?.Invoke(this, args);
    }

    internal void RaiseOnDragEnter(DragEnterEventArgs args)
    {
        OnDragEntered?.Invoke(this, args);
    }

    internal void RaiseFrameLoadStart(FrameLoadStartEventArgs args)
    {
        FrameLoadStart?.Invoke(this, args);
    }
    internal void RaiseFrameLoaded(FrameLoadedEventArgs args)
    {
        FrameLoaded?.Invoke(this, args);
    }
    internal void RaiseBrowserInitializationFailed(BrowserInitializationFailedArgs args)
    {
        BrowserInitializationFailed?.Invoke(this, args);
    }

    internal void RaiseIsBrowserInitializedChanged(IsBrowerInitializedChangedEventArgs args)
    {
        IsBrowserInitializedChanged?.Invoke(this, args);
    }

    internal void RaiseOnBeforePopup(PopupEventArgs args)
    {
        OnBeforePopup?.Invoke(this, args);
    }
    internal void RaiseProcessFailed(ProcessFailedEventArgs args)
    {
        ProcessFailed?.Invoke(this, args);
    }

    internal void RaiseLoadError(LoadErrorEventArgs args)
    {
        LoadError?.Invoke(this, args);
    }

    #endregion

    #region Ported to WebOnDesktop (these may require more design for clients)
    /// <summary>
    /// Creates a JavaScript callback wrapper for the specified callback object.
    /// </summary>
    /// <param name="callback">A JavaScript callback object.</param>
    /// <returns>A JavaScript callback object.</returns>
    public IJavaScriptCallback CreateJavaScriptCallback(object callback)
    {
        return m_implementation.CreateJavaScriptCallback(callback);
    }

    /// <summary>
    /// Returns the script's task without waiting for it. Unlike WaitAndSendElementEvent, it does
    /// not check that the hook exists.
    /// </summary>
    public Task<string> SendElementEvent(string type, string elementXPath, string data)
    {
        // The arguments are encoded for single-quoted JavaScript strings, so a quote in any value
        // stays part of that value.
        return this.ExecuteJavascript("window.__automationHooks.sendEventToElement(" +
            "'" + HttpUtility.JavaScriptStringEncode(type) + "', " +
            "'" + HttpUtility.JavaScriptStringEncode(elementXPath) + "', " +
            "'" + HttpUtility.JavaScriptStringEncode(data) + "');");
    }

    /// <summary>
    /// Retries the dispatch until the page hook reports true, returning "ok", or until five minutes
    /// pass, returning "timeout". The caller blocks throughout, but on the UI thread the dispatcher
    /// keeps pumping.
    /// </summary>
    public string WaitAndSendElementEvent(string type, string elementXPath, string data)
    {
        // The script returns false when the hook object is missing or when the call throws,
        // logging the error through the hook if it exists. A page that is not ready yet therefore
        // just leads to another attempt.
        string script =
            "(function(){try{if(!window.__automationHooks)return false;" +
            $"return window.__automationHooks.sendEventToElement('{HttpUtility.JavaScriptStringEncode(type)}','{HttpUtility.JavaScriptStringEncode(elementXPath)}','{HttpUtility.JavaScriptStringEncode(data)}');" +
            "}catch(e){if(window.__automationHooks)window.__automationHooks.log('dispatch-error:'+(e&&e.message?e.message:String(e)));return false;}})();";
        // 300000 ms is five minutes, measured in UTC so daylight-saving changes do not move the
        // deadline.
        DateTime deadline = DateTime.UtcNow.AddMilliseconds(300000);

        while (DateTime.UtcNow < deadline)
        {
            Task<string>? resultTask = ExecuteJavascript(script);
            if (resultTask is not null)
            {
                string? result = GetJsResult(resultTask);
                // Only the exact string "true" counts. A null result from a faulted or cancelled
                // task, or any other value, leads to another try.
                if (result == "true")
                    return "ok";
            }

            // Each round waits 50 ms, so at most about 6000 attempts fit before the deadline,
            // fewer when scripts take time.
            PumpDelay(50);
        }

        return "timeout";
    }

    /// <summary>
    /// Waits for a script task without blocking the UI thread's message loop. On the dispatcher
    /// thread it runs a nested frame until the task completes; on other threads it blocks. Faulted
    /// or cancelled tasks yield null instead of throwing.
    /// </summary>
    private string? GetJsResult(Task<string> jsTask)
    {
        if (jsTask.IsCompleted == false)
        {
            if (Dispatcher.CheckAccess())
            {
                var frame = new DispatcherFrame();
                // The continuation runs on the thread pool and posts back to the dispatcher to end
                // the nested frame, so the loop exits only after the task has completed.
                jsTask.ContinueWith(_ => Dispatcher.BeginInvoke(() => frame.Continue = false), TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }
            else
            {
                // The AggregateException is swallowed here; the fault is reported as a null result
                // below.
                try { jsTask.Wait(); } catch (AggregateException) { }
            }
        }
        if (jsTask.IsFaulted || jsTask.IsCanceled)
        {
            return null;
        }
        return jsTask.Result;
    }

    /// <summary>
    /// On the UI thread, a Background-priority timer ends a nested frame, so input and rendering
    /// continue during the delay; on other threads, the thread simply sleeps. Zero or negative
    /// values return immediately.
    /// </summary>
    private void PumpDelay(int milliseconds)
    {
        if (milliseconds <= 0)
            return;

        if (Dispatcher.CheckAccess())
        {
            var frame = new DispatcherFrame();
            var timer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher)
            {
                Interval = TimeSpan.FromMilliseconds(milliseconds)
            };
            timer.Tick += (_, _) =>
            {
                // The timer is stopped before the frame ends so it fires only once.
                timer.Stop();
                frame.Continue = false;
            };
            timer.Start();
            Dispatcher.PushFrame(frame);
            return;
        }

        Thread.Sleep(milliseconds);
    }
    #endregion
}
