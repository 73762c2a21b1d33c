using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Manages all the push pins in the Revit model.
/// </summary>
public interface IPushPinCoordinator
{
    /// <summary>
    /// Adds or updates the given push pin.
    /// If this push pin doesn't already exist, it's added to the list of push pins in the model.
    /// </summary>
    void AddOrUpdate(IPushPin pushPin);

    /// <summary>
    /// Sets all push pins to the given list of push pins, replacing existing ones.
    /// </summary>
    void SetAllPushPins(IList<IPushPin> pushPins);

    /// <summary>
    /// Tries to get the push pin with the given identifier.
    /// </summary>
    IPushPin TryGet(Guid identifier);

    /// <summary>
    /// Removes the given push pin (by identifier).
    /// </summary>
    bool TryRemove(Guid identifier);

    /// <summary>
    /// Resets all push pins.
    /// </summary>
    void Reset();

    /// <summary>
    /// Gets or sets the currently select push pin identifier.
    /// </summary>
    Guid SelectedPushPinId { get; set; }

    /// <summary>
    /// Gets any visible push pins in the given view.
    /// </summary>
    /// <param name="view">The view to get push pins from.</param>
    /// <returns>A snapshot containing the visible push pins for the specified view.</returns>
    VisiblePushPinsSnapshot GetVisiblePushPinsForView(IView view);

    /// <summary>
    /// Gets all visible 3D push pins across the entire model.
    /// </summary>
    /// <returns>A snapshot containing all visible 3D push pins in the model.</returns>
    VisiblePushPinsSnapshot GetAllVisible3DPushPins();
}
