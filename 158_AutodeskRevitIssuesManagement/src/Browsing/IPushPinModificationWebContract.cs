using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Browsing;

/// <summary>
/// Interface for managing push pins on a host object.
/// </summary>
public interface IPushPinModificationWebContract
{
    /// <summary>
    /// Adds a push pin to the host object.
    /// </summary>
    /// <param name="pushPinData">JSON string containing the push pin data.</param>
    void AddPushPin(string pushPinData);


    /// <summary>
    /// Removes a push pin with the specified identifier from the host object.
    /// </summary>
    /// <param name="identifier">The unique identifier of the push pin to be removed.</param>
    void RemovePushPin(string identifier);

    /// <summary>
    /// Clears all push pins from the host object.
    /// </summary>
    void ClearPushPins();

    /// <summary>
    /// Arrays arrive from script as objects and may be null when the page passes nothing.
    /// </summary>
    Task SetAllPushPins(object[]? fullPushPinDataArray, object[]? partialPushPinDataArray);

    /// <summary>
    /// Toggles the visibility of push pins on the host object.
    /// </summary>
    void TogglePushPins(bool? visible);

    /// <summary>
    /// Lets the page read back the current visibility.
    /// </summary>
    bool GetPushPinsVisible();

    /// <summary>
    /// Selects the pin whose identifier matches.
    /// </summary>
    void SelectPushPin(string identifier);

    /// <summary>
    /// Sets the callback function to be invoked when a push pin is selected.
    /// </summary>
    /// <param name="callback">The callback function to handle push pin selection events.</param>
    void SetPushPinSelectedCallback(object callback);

    /// <summary>
    /// The callback receives the outcome of drawing pins, matching RaisePushPinDrawingCompleted.
    /// </summary>
    void SetPushPinDrawingCompletedCallback(object callback);
}
