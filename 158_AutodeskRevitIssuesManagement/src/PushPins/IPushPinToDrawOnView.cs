using Autodesk.Revit.API.Wrappers.DB;
using System.Drawing;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Represents a drawable version of a push pin, with the data needed.
/// </summary>
public interface IPushPinToDrawOnView
{
    /// <summary>
    /// Gets the assigned color for the push pin.
    /// From Issues, this is usually something like green or blue, depending on status.
    /// </summary>
    Color Color { get; }

    /// <summary>
    /// Gets the unique identifier of this push pin.
    /// </summary>
    Guid Guid { get; }

    /// <summary>
    /// Gets a value indicating whether the position on the view is accurate.
    /// </summary>
    /// <remarks>
    /// When <see langword="true"/> it indicates the pin is at the accurate location.
    /// When <see langword="false"/> it means the position is approximated and a best-effort.
    /// </remarks>
    bool IsAccurate { get; }

    /// <summary>
    /// Gets the position on the view where the push pin will be rendered.
    /// This is a point between 0 and 1, in the XY plane (i.e. a screen position).
    /// For 3D, this is expected to be clamped within the 20% safe area of the view.
    /// </summary>
    IXYZ PositionOnView { get; }
}
