/*
 * Base for panes whose page registers a refresh function. SetRefreshCallback wraps it with the
 * factory and disposes any earlier wrapper. RaiseRefresh invokes it only while it can run.
 * Disposal clears the callback through the virtual Dispose(bool), which subclasses can extend.
 */
namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public class RefreshablePaneHostObject : IRefreshablePaneHostObject
{
    private readonly IWebBrowserCallbackFactory _callbackFactory;

    private IJavaScriptCallback? _refreshCallback;

    /// <summary>
    /// Protected, so only derived pane objects can be built.
    /// </summary>
    protected RefreshablePaneHostObject(IWebBrowserCallbackFactory callbackFactory)
    {
        callbackFactory.IsNotNull();
        _callbackFactory = callbackFactory;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Only an explicit Dispose releases the callback wrapper; with false nothing is done.
        if (!disposing) return;
        SetRefreshCallback(null);
    }

    /// <inheritdoc />
    public bool CanRaiseRefresh
    {
        get { return _refreshCallback != null && _refreshCallback.CanExecute; }
    }

    /// <inheritdoc />
    public void RaiseRefresh()
    {
        try
        {
            if (CanRaiseRefresh) _refreshCallback!.ExecuteAsync();
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <inheritdoc />
    public void SetRefreshCallback(object? callback)
    {
        _refreshCallback?.Dispose();
        _refreshCallback = callback == null ? null : _callbackFactory.CreateJavaScriptCallback(callback);
    }
}
