using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Coordinates drawing and clearing push pins on a document's active view; the document passed in
/// decides which view is drawn or cleared.
/// </summary>
public interface IPushPinDrawingCoordinator
{
    /// <summary>
    /// Draws the push pins for the active view (or clears them, if there are none).
    /// This includes ALL push pins for all 3D views (encapsulated), for performance/simplicity. Only push pins for the active view will be drawn though.
    /// </summary>
    void DrawPushPinsOnActiveView(IDocument document);

    /// <summary>
    /// Clears whatever push pins are currently visible on the View.
    /// </summary>
    void ClearPushPins(IDocument document);
}
