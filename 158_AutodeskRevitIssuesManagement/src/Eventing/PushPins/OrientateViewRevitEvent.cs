/*
 * Reorients the view for the push pin currently selected in the coordinator, using the UI document
 * captured at construction. Unlike the activate event, it leaves the selection and the view phase
 * untouched.
 */
using System.Threading;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.PushPins;
using Autodesk.Revit.Issues.Management.Views;

namespace Autodesk.Revit.Issues.Management.Eventing.PushPins;

public class OrientateViewRevitEvent : IRevitEvent
{
    private readonly IUIDocument _activeDocument;
    private readonly IPushPinCoordinator _pushPinCoordinator;
    private readonly IPushPinViewActivator _pushPinViewActivator;

    public OrientateViewRevitEvent
    (
        IUIDocument activeDocument,
        IPushPinCoordinator pushPinCoordinator,
        IPushPinViewActivator pushPinViewActivator
    )
    {
        Check.IsNotNull(activeDocument, nameof(activeDocument));
        Check.IsNotNull(pushPinCoordinator, nameof(pushPinCoordinator));
        Check.IsNotNull(pushPinViewActivator, nameof(pushPinViewActivator));

        this._activeDocument = activeDocument;
        this._pushPinCoordinator = pushPinCoordinator;
        this._pushPinViewActivator = pushPinViewActivator;
    }

    public void Execute(CancellationToken ct)
    {
        var pushPinId = this._pushPinCoordinator.SelectedPushPinId;
        var pushPin = this._pushPinCoordinator.TryGet(pushPinId);

        // When the selected id does not resolve to a known push pin, the event does nothing.
        if (pushPin == null)
            return;

        // All orientation work is delegated to the activator.
        this._pushPinViewActivator.OrientatePushPinView(pushPin, this._activeDocument);
    }
}
