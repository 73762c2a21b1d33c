using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Calculates changes between two sets of visible push pins.
/// </summary>
public interface IPushPinChangeCalculator
{
    /// <summary>
    /// Calculates the changes between the new and old lists of drawable push pins.
    /// </summary>
    /// <param name="newPushPins">The new list of drawable push pins.</param>
    /// <param name="oldPushPins">The old list of drawable push pins.</param>
    /// <param name="newSelectedPushPinId">The ID of the newly selected push pin.</param>
    /// <param name="oldSelectedPushPinId">The ID of the previously selected push pin.</param>
    /// <returns>A summary of the changes between the new and old push pins.</returns>
    VisiblePushPinsChangeSummary GetPushPinChanges(
        IList<IPushPinToDrawOnView> newPushPins,
        IList<IPushPinToDrawOnView> oldPushPins,
        Guid newSelectedPushPinId,
        Guid oldSelectedPushPinId);
}
