namespace Autodesk.Revit.Issues.Management.Browsing;

/// <summary>
/// Raises pushpin events from the host to the page once the page has registered callbacks.
/// </summary>
public interface IPushPinModificationHostObject
{
    /// <summary>
    /// Guards RaisePushPinSelected; false means no selection callback is registered.
    /// </summary>
    bool CanRaisePushPinSelected { get; }

    /// <summary>
    /// Raises the PushPinSelected event to notify registered listeners
    /// that a specific pushpin has been selected.
    /// </summary>
    /// <param name="identifier">The identifier of the selected pushpin.</param>
    void RaisePushPinSelected(string identifier);

    bool CanRaisePushPinDrawingCompleted { get;  }
    /// <summary>
    /// Reports whether pins are shown and whether their placement is accurate.
    /// </summary>
    void RaisePushPinDrawingCompleted(bool pushPinsVisible, bool pushPinsAccurate);
}
