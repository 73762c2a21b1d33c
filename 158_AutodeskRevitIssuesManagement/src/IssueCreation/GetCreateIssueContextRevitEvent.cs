/*
 * Gathers in one run everything the issue creation flow needs from the Revit side. It resets
 * pushpins on the active view and lets the user pick a point on an element. If the active view is
 * 3D, it then takes a snapshot and builds a cloud camera. These are bundled with the view's unique
 * id and name and a hash of the document. A missing document or view, an empty pick, or a non-3D
 * view all yield null, which the sequencer treats by returning to the issues pane. The token is
 * polled between steps, so cancellation throws instead of returning null.
 */
using Autodesk.Revit.Addin.Support;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// This implementations of the <see cref="IRevitEventWithResult{TResult}"/> interface
/// provides a context for creating issues.
/// </summary>
public class GetCreateIssueContextRevitEvent : IRevitEventWithResult<RevitIssuePickContext>
{
    private readonly IUIDocument _activeDocument;
    private readonly IReferencePicker _referencePicker;
    private readonly IPushPinViewClearer _pushPinViewClearer;
    private readonly IRevitCloudCameraConverter _cameraConverter;
    private readonly ICreateIssueSnapshotter _createIssueSnapshotter;
    
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="activeDocument"></param>
    /// <param name="referencePicker"></param>
    /// <param name="pushPinViewClearer"></param>
    /// <param name="camera"></param>
    /// <param name="createIssueSnapshotter"></param>
    public GetCreateIssueContextRevitEvent(
        IUIDocument activeDocument, 
        IReferencePicker referencePicker,
        IPushPinViewClearer pushPinViewClearer, 
        IRevitCloudCameraConverter camera,
        ICreateIssueSnapshotter createIssueSnapshotter)
    {
        Check.IsNotNull(activeDocument, nameof(activeDocument));
        Check.IsNotNull(referencePicker, nameof(referencePicker));
        Check.IsNotNull(pushPinViewClearer, nameof(pushPinViewClearer));
        Check.IsNotNull(camera, nameof(camera));
        Check.IsNotNull(createIssueSnapshotter, nameof(createIssueSnapshotter));

        _activeDocument = activeDocument;
        _referencePicker = referencePicker;
        _pushPinViewClearer = pushPinViewClearer;
        _cameraConverter = camera;
        _createIssueSnapshotter = createIssueSnapshotter;
    }

    /// <inheritdoc />
    public RevitIssuePickContext? Execute(CancellationToken ct)
    {
        var document = _activeDocument.Document;

        if (document is null || _activeDocument.ActiveView is null)
        {
            return null;
        }
        ct.ThrowIfCancellationRequested();

        // The hash travels in the result and is later the key the sequencer uses to look up model
        // info for this document.
        var hash = document.GetHashCode();

        ct.ThrowIfCancellationRequested();

        // Pushpin state is reset and the active view redrawn before picking begins.
        _pushPinViewClearer.ClearPushPins(_activeDocument);

        ct.ThrowIfCancellationRequested();

        var pickedReference = _referencePicker.Pick3DElementForCreateIssue(_activeDocument);
        if (pickedReference is null)
        {
            return null;
        }
        ct.ThrowIfCancellationRequested();

        // The 3D test comes after the pick, so a non-3D view still goes through picking before the
        // method returns null.
        if (_activeDocument.ActiveView is IView3D activeView3d)
        {
            var snapshot = _createIssueSnapshotter.TakeSnapshot(document, pickedReference);

            ct.ThrowIfCancellationRequested();

            var camera = _cameraConverter.GetViewAsCloudCamera(_activeDocument, activeView3d, pickedReference);

            ct.ThrowIfCancellationRequested();
            return new RevitIssuePickContext(hash, pickedReference, activeView3d.UniqueId, activeView3d.Name, camera, snapshot);
        }

        return null; // not a valid 3D view
    }
}
