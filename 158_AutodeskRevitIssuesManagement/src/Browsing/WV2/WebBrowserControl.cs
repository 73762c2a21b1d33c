/*
 * A WebView2-based browser control. It injects named host objects into page script, forwards
 * browser console and log output through DevTools Protocol events, and shows an offline template
 * when navigation fails. Host objects are given at construction and registered when the base
 * control raises RegisterHostObjects. SetHostObjects only stages a replacement set, which is
 * swapped in at the next navigation that is not a reload. The underlying WebView2 is found by
 * searching the visual tree, so members that use it need the browser to be initialized.
 */
using System.Windows;
using System.Windows.Media;

using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;
using Autodesk.Revit.Issues.Management.Localization;

using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

using LogLevel = Autodesk.Revit.Issues.Management.Schema.LogLevel;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

[SuppressMessage("Dispose", "CA1001", Justification = "The over Dispose pattern is been used here.")]
[ExcludeFromCodeCoverage]
public partial class WebBrowserControl :
    Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls.WebBrowserControl,
    IWebBrowserControl
{
    /// <summary>
    /// Host objects currently visible to script, looked up by TryGetHostObject.
    /// </summary>
    private readonly IDictionary<string, object> _currenthostObjects;
    private readonly ITemplateProvider _templateProvider;
    private readonly ILogger _logger;

    /// <summary>
    /// Staged replacement set from SetHostObjects; null when nothing is pending.
    /// </summary>
    private IReadOnlyDictionary<string, object>? _nexthostObjects;
    /// <summary>
    /// Set once the offline page has been shown for a failure, so a failure while loading that page
    /// does not trigger it again.
    /// </summary>
    private bool _displayedError;
    private bool _initialized;

    protected WebBrowserControl(ITemplateProvider templateProvider, ILogger logger,
        IDictionary<string, object>? hostObjects = null)
    {
        templateProvider.IsNotNull();
        logger.IsNotNull();
        _templateProvider = templateProvider;
        _logger = logger;

        // With no host objects given, an empty dictionary is used, so later lookups and swaps
        // never see null.
        _currenthostObjects = hostObjects ?? new Dictionary<string, object>();

        // These handlers are wired in the constructor, so initialization state and host object
        // registration are tracked from the start.
        IsBrowserInitializedChanged += OnIsBrowserInitializedChanged;
        RegisterHostObjects += OnRegisterHostObjects;

        // Every instance uses this same fixed profile name.
        ProfileName = "Autodesk-a410fd4c-e80e-4d4c-b60a-0525565e31e6-RevitIssues";
        Implementation = BrowserImplementation.WebView2;
    }

    private void OnIsBrowserInitializedChanged(object? sender, IsBrowerInitializedChangedEventArgs e)
    {
        _initialized = e.IsBrowserInitialized;
    }

    public bool BrowserInitialized
    {
        get { return _initialized; }
    }

    public string? ActualSource
    {
        get
        {
            // Before initialization there is no WebView2 to query, so null is returned instead of
            // searching the visual tree.
            if (!_initialized)
                return null;
            var actualWebView2 = GetActualWebView2();
            return actualWebView2.CoreWebView2?.Source;
        }
    }

    public bool Reload()
    {
        // Returns false instead of throwing when the browser is not yet initialized.
        if (!_initialized)
            return false;
        var actualWebView2 = GetActualWebView2();
        actualWebView2.Reload();
        return true;
    }

    public event EventHandler NavigationStarting;

    public event EventHandler NavigationCompleted;

    private async void OnRegisterHostObjects(object? sender, RegisterHostObjectsEventArgs e)
    {
        // Each constructor-supplied host object is registered under its key before any page script
        // runs.
        if (_currenthostObjects.Keys.Count > 0)
            foreach (var current in _currenthostObjects)
                e.RegisterHostObject(current.Key, current.Value);

        var currentWebView2 = GetActualWebView2();

        // Register handler to get Chrome Devtools Protocol (CDP) logs.
        // See: https://go.microsoft.com/fwlink/p/?linkid=2163865
        // Signature for the Chrome Devtools Protocol (CDP) events are at:
        // https://chromedevtools.github.io/devtools-protocol/tot/Log#event-entryAdded
        // The arguments of the event are a nested JSON object with a form like
        //     { entry: { level: "error" }
        var logEvent = currentWebView2.CoreWebView2.GetDevToolsProtocolEventReceiver("Log.entryAdded");

        // - frame load error:       "source":"other","text":"Failed to load resource: net::ERR_http_verb_error","url":"http://localhost:3333/something"},
        logEvent.DevToolsProtocolEventReceived += LogEventReceiver_DevToolsProtocolEventReceived;

        var runtimeEvent = currentWebView2.CoreWebView2.GetDevToolsProtocolEventReceiver("Runtime.consoleAPICalled");

        // - console error message:  "source":"console-api","text":"content:1 Uncaught ..." ,"level":"error"
        runtimeEvent.DevToolsProtocolEventReceived += RuntimeConsoleEventReceiver_DevToolsProtocolEventReceived;

        var exceptionEvent = currentWebView2.CoreWebView2.GetDevToolsProtocolEventReceiver("Runtime.exceptionThrown");

        //                                             "text":"Uncaught","level":"error"
        exceptionEvent.DevToolsProtocolEventReceived += RuntimeExceptionEventReceiver_DevToolsProtocolEventReceived;

        currentWebView2.CoreWebView2.NavigationStarting += CoreWebView2OnNavigationStarting;
        currentWebView2.CoreWebView2.NavigationCompleted += CoreWebView2OnNavigationCompleted;
        // The Runtime and Log domains are enabled after the receivers are subscribed, so no early
        // entries are missed.
        await currentWebView2.CoreWebView2.CallDevToolsProtocolMethodAsync("Runtime.enable", "{}");
        await currentWebView2.CoreWebView2.CallDevToolsProtocolMethodAsync("Log.enable", "{}");
    }

    private void CoreWebView2OnNavigationStarting(object? sender, CoreWebView2NavigationStartingEventArgs e)
    {
        var actualWebView2 = GetActualWebView2();
        // A reload keeps the current host objects; only a new navigation applies a staged set.
        if (e.NavigationKind != CoreWebView2NavigationKind.Reload
            && _nexthostObjects != null)
        {
            foreach (var key in _currenthostObjects.Keys)
            {
                _currenthostObjects.Remove(key);
                actualWebView2.CoreWebView2.RemoveHostObjectFromScript(key);
            }

            foreach (var key in _nexthostObjects.Keys)
            {
                _currenthostObjects[key] = _nexthostObjects[key];
                actualWebView2.CoreWebView2.AddHostObjectToScript(key, _nexthostObjects[key]);
            }

            // Clearing the staged set means it is applied only once.
            _nexthostObjects = null;
        }

        OnNavigationStarting();
    }

    private void CoreWebView2OnNavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
    {
        // Cancelled and aborted navigations are not treated as load failures, so they never
        // replace the page with the offline template.
        if (!e.IsSuccess &&
            e.WebErrorStatus != CoreWebView2WebErrorStatus.OperationCanceled &&
            e.WebErrorStatus != CoreWebView2WebErrorStatus.ConnectionAborted &&
            !_displayedError)
        {
            // Set before navigating, because NavigateToString starts another navigation that ends
            // here again.
            _displayedError = true;

            var currentWebView2 = GetActualWebView2();
            // The offline template's placeholders are replaced with localized title and text.
            var html = _templateProvider
                .LoadTemplate(KnownTemplates.Offline)
                .Replace("{OfflineUrlText}", AddinResources.CannotLoadUrlText)
                .Replace("{OfflineUrlTitle}", AddinResources.CannotLoadUrlTitle);
            // naked call to dispatcher to avoid creating a cycle
            Dispatcher.BeginInvoke(() => { currentWebView2.CoreWebView2.NavigateToString(html); });
        }
        else
        {
            // reset the next error display 
            _displayedError = false;
        }

        // Listeners are not told about aborted navigations, but every other outcome is reported,
        // failed ones included.
        if (e.WebErrorStatus != CoreWebView2WebErrorStatus.ConnectionAborted)
            OnNavigationCompleted();
    }

    public bool TryGetHostObject<T>(string key, [NotNullWhen(true)] out T? hostObject)
        where T : class
    {
        // A key that exists but holds a different type gives false, just like a missing key.
        if (_currenthostObjects.TryGetValue(key, out var hostObjectUntyped))
            if (hostObjectUntyped is T hostObjectTyped)
            {
                hostObject = hostObjectTyped;
                return true;
            }

        hostObject = null;
        return false;
    }

    public void SetHostObjects(IReadOnlyDictionary<string, object> hostObjects)
    {
        // Nothing changes until the next non-reload navigation starts.
        _nexthostObjects = hostObjects;
    }

    protected virtual void OnNavigationStarting()
    {
        NavigationStarting?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnNavigationCompleted()
    {
        NavigationCompleted?.Invoke(this, EventArgs.Empty);
    }

    private void LogEventReceiver_DevToolsProtocolEventReceived(
        object? sender, CoreWebView2DevToolsProtocolEventReceivedEventArgs e)
    {
        LogConsole("Browser CDP log received:", e);
    }

    private void RuntimeConsoleEventReceiver_DevToolsProtocolEventReceived(
        object? sender, CoreWebView2DevToolsProtocolEventReceivedEventArgs e)
    {
        LogConsole("Browser console log received: ", e);
    }

    private void RuntimeExceptionEventReceiver_DevToolsProtocolEventReceived(
        object? sender, CoreWebView2DevToolsProtocolEventReceivedEventArgs e)
    {
        LogConsole("Browser console exception received: ", e);
    }

    private WebView2 GetActualWebView2()
    {
        // Throws InvalidOperationException when no WebView2 is in the visual tree.
        if (FindChild<WebView2>(this) is not { } webView2)
            throw new InvalidOperationException("Could not locate WebView2 browser control");
        return webView2;
    }

    /// <summary>
    /// Depth-first search that returns the first descendant of type T in child order, or null if
    /// there is none.
    /// </summary>
    private static T? FindChild<T>(DependencyObject parent)
        where T : DependencyObject
    {
        parent.IsNotNull();
        T? child = null;
        var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (var index = 0; index < childrenCount; index++)
        {
            var child1 = VisualTreeHelper.GetChild(parent, index);
            // A child of type T is taken directly; any other child is searched recursively. If
            // that branch finds nothing, the loop moves on to the next sibling.
            switch (child1)
            {
                case T typedChild:
                    child = typedChild;
                    break;
                default:
                {
                    var childOfChild = FindChild<T>(child1);
                    if (childOfChild == null)
                        continue;
                    child = childOfChild;
                    break;
                }
            }

            // Reached only after a match, so the loop stops at the first hit.
            break;
        }

        return child;
    }
}
