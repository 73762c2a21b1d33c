using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Converts visible push pins to drawable push pins for a specified view.
/// </summary>
public interface IVisibleToDrawablePushPinConverter
{
    /// <summary>
    /// Converts a snapshot of visible push pins to a snapshot of drawable push pins for the given view.
    /// </summary>
    /// <param name="view">The view where the push pins will be drawn.</param>
    /// <param name="visiblePushPinsSnapshot">A snapshot containing visible push pins for the view.</param>
    /// <returns>A <see cref="DrawablePushPinsSnapshot"/> containing drawable push pins for the view.</returns>
    DrawablePushPinsSnapshot Convert(IView view, VisiblePushPinsSnapshot visiblePushPinsSnapshot);
}
