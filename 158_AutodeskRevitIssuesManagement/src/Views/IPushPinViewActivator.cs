using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.PushPins;

namespace Autodesk.Revit.Issues.Management.Views;

/// <summary>
/// Handles activating views for push pins.
/// This manages creating and showing the corresponding view for a push pin, and orienting the corresponding view to that push pin view.
/// </summary>
public interface IPushPinViewActivator
{
    /// <summary>
    /// Activates a view matching the camera orientation of a given push pin.
    /// This is a wrapper around <see cref="OrientatePushPinView"/>.
    /// </summary>
    /// <param name="pushPin">The push pin with 3D camera orientation data.</param>
    /// <param name="uiDocument">The UI document (using Revit UI wrapper entity type).</param>
    /// <returns>The view that was created and activated for the PushPin.</returns>
    IView ActivatePushPinView(IPushPin pushPin, IUIDocument uiDocument);

    /// <summary>
    /// This activates a new (separate) 3D view in the Revit UI, which shows what a given Push Pin is looking at.
    /// The View Creation and Orientation can't be in the same transaction.
    /// If there's an existing pushpin view with that name, it'll get deleted.
    /// </summary>
    /// <param name="pushPin">The push pin with 3D camera orientation data.</param>
    /// <param name="uiDocument">The Revit UI document from which we'll be getting our UIView from. From here we'll literally get the ActiveView and raise the pushPinView on the same pane (doesn't need to be that way but saves having to deal with UI.Commands).</param>
    void OrientatePushPinView(IPushPin pushPin, IUIDocument uiDocument);
}
