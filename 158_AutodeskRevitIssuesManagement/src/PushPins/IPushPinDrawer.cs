using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Handles drawing push pins in a model.
/// </summary>
public interface IPushPinDrawer
{
    /// <summary>
    /// Draws in a snapshot unsaved of push pins over current active view of the document.
    /// </summary>
    void Draw(IDocument document, DrawablePushPinsSnapshot drawablePushPinsSnapshot);

    /// <summary>
    /// Deletes any push pin data that has been drawn on top of any view in the document.
    /// </summary>
    void Reset(IDocument document);

    /// <summary>
    /// Gets the identifier Guid of a push pin at a specified index.
    /// </summary>
    Guid GetPushPinOnView(int index);
}
