/*
 * Lets page script register a notification function and lets host code pass a level and message to
 * it. SetNotificationCallback wraps the script object with the callback factory, and
 * RaiseNotification forwards to that wrapper only while it reports it can run. Replacing or
 * clearing the callback, Dispose included, disposes the previous wrapper first.
 */
namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public sealed class NotificationHostObject :
    INotificationHostObject
{
    private readonly IWebBrowserCallbackFactory _callbackFactory;

    private IJavaScriptCallback? _callback;

    public NotificationHostObject(IWebBrowserCallbackFactory callbackFactory)
    {
        callbackFactory.IsNotNull();
        _callbackFactory = callbackFactory;
    }

    public void Dispose()
    {
        SetNotificationCallback(null);
    }

    /// <inheritdoc />
    public bool CanRaiseNotification
    {
        get { return _callback != null && _callback.CanExecute; }
    }

    /// <inheritdoc />
    public void RaiseNotification(string level, string message)
    {
        try
        {
            // The call is started but not awaited, so only an InvalidOperationException thrown
            // while starting it is caught here; with no usable callback, raising does nothing.
            if (CanRaiseNotification) _callback!.ExecuteAsync(level, message);
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <inheritdoc />
    public void SetNotificationCallback(object? callback)
    {
        _callback?.Dispose();
        _callback = callback == null ? null : _callbackFactory.CreateJavaScriptCallback(callback);
    }
}
