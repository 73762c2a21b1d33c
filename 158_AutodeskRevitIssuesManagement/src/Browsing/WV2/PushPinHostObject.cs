/*
 * Bridges push pin requests between page script and the host. Script calls such as adding,
 * removing, clearing, bulk-setting, toggling and selecting pins are passed straight to the
 * injected implementation. The other direction uses two script callbacks, pin selected and drawing
 * completed. Each callback is wrapped by the factory when set and disposed when replaced, cleared
 * or on Dispose. The Raise methods fire a callback only while its wrapper reports it can run.
 */
namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public sealed class PushPinHostObject :
    IPushPinModificationHostObject
{
    private readonly IPushPinModificationHostObjectImpl _impl;
    private readonly IWebBrowserCallbackFactory _callbackFactory;

    /// <summary>
    /// Wrapped script callbacks for the two outbound events; null until script registers one.
    /// </summary>
    private IJavaScriptCallback? _selectedCallback;
    private IJavaScriptCallback? _completedCallback;

    public PushPinHostObject(IPushPinModificationHostObjectImpl impl,
        IWebBrowserCallbackFactory callbackFactory)
    {
        impl.IsNotNull();
        callbackFactory.IsNotNull();
        _impl = impl;
        _callbackFactory = callbackFactory;
    }

    public void Dispose()
    {
        // Passing null disposes each current wrapper and leaves its field null, so later Raise
        // calls do nothing.
        SetPushPinSelectedCallback(null);
        SetPushPinDrawingCompletedCallback(null);
    }

    /// <inheritdoc />
    public bool CanRaisePushPinSelected
    {
        get { return _selectedCallback != null && _selectedCallback.CanExecute; }
    }

    /// <inheritdoc />
    public void RaisePushPinSelected(string identifier)
    {
        try
        {
            // The call is not awaited, so only an InvalidOperationException thrown while starting
            // it is caught.
            if (CanRaisePushPinSelected) _selectedCallback!.ExecuteAsync(identifier);
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <inheritdoc />
    public bool CanRaisePushPinDrawingCompleted
    {
        get { return _completedCallback != null && _completedCallback.CanExecute; }
    }

    /// <inheritdoc />
    public void RaisePushPinDrawingCompleted(bool pushPinsVisible, bool pushPinsAccurate)
    {
        try
        {
            if (CanRaisePushPinDrawingCompleted) _completedCallback!.ExecuteAsync(pushPinsVisible, pushPinsAccurate);
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <inheritdoc />
    public void AddPushPin(string pushPinData)
    {
        _impl.AddPushPin(pushPinData);
    }

    /// <inheritdoc />
    public void RemovePushPin(string identifier)
    {
        _impl.RemovePushPin(identifier);
    }

    /// <inheritdoc />
    public void ClearPushPins()
    {
        _impl.ClearPushPins();
    }

    /// <inheritdoc />
    public async Task SetAllPushPins(object[] fullPushPinDataArray, object[] partialPushPinDataArray)
    {
        // Script arrays arrive as object arrays, so each element is kept only if it is a string.
        // For example, ["a", 5, null, "b"] becomes ["a", "b"]. A null array becomes empty.
        var fullPushPinDataArrayDecoded =
            fullPushPinDataArray == null
                ? []
                : fullPushPinDataArray.Select(x => x as string).Where(x => x != null).Cast<string>().ToArray();
        var partialPushPinDataArrayDecoded =
            partialPushPinDataArray == null
                ? []
                : partialPushPinDataArray.Select(x => x as string).Where(x => x != null).Cast<string>().ToArray();

        // ConfigureAwait(false) lets the rest of this method run without returning to the calling
        // context.
        await _impl.SetAllPushPinsAsync(fullPushPinDataArrayDecoded, partialPushPinDataArrayDecoded)
            .ConfigureAwait(false);
    }

    /// <inheritdoc />
    public void TogglePushPins(bool? visible)
    {
        // A null value from script means no change, so the implementation is not called.
        if (!visible.HasValue) return;
        _impl.TogglePushPins(visible.Value);
    }

    /// <inheritdoc />
    public bool GetPushPinsVisible()
    {
        return _impl.GetPushPinsVisible();
    }

    /// <inheritdoc />
    public void SelectPushPin(string? identifier)
    {
        _impl.SelectPushPin(identifier);
    }

    /// <inheritdoc />
    public void SetPushPinSelectedCallback(object? callback)
    {
        // The old wrapper is disposed before the new one is stored, so only one selected callback
        // is live at a time.
        _selectedCallback?.Dispose();
        _selectedCallback = callback == null ? null : _callbackFactory.CreateJavaScriptCallback(callback);
    }

    public void SetPushPinDrawingCompletedCallback(object? callback)
    {
        _completedCallback?.Dispose();
        _completedCallback = callback == null ? null : _callbackFactory.CreateJavaScriptCallback(callback);
    }
}
