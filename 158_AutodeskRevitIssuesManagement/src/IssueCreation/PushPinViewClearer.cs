/*
 * Resets pushpin tracking, redraws the pins on the active view, then refreshes the views of the
 * given UI document.
 */
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.PushPins;
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public class PushPinViewClearer : IPushPinViewClearer
{
    private readonly IPushPinCoordinator _pushPinCoordinator;
    private readonly IPushPinDrawingCoordinator _pushPinDrawingCoordinator;
    private readonly IViewHelpers _viewHelpers;

    public PushPinViewClearer(IPushPinCoordinator pushPinCoordinator, IPushPinDrawingCoordinator pushPinDrawingCoordinator, IViewHelpers viewHelpers)
    {
        Check.IsNotNull(pushPinCoordinator, nameof(pushPinCoordinator));
        Check.IsNotNull(pushPinDrawingCoordinator, nameof(pushPinDrawingCoordinator));
        Check.IsNotNull(viewHelpers, nameof(viewHelpers));

        _pushPinCoordinator = pushPinCoordinator;
        _pushPinDrawingCoordinator = pushPinDrawingCoordinator;
        _viewHelpers = viewHelpers;
    }

    public void ClearPushPins(IUIDocument uiDocument)
    {
        Check.IsNotNull(uiDocument, nameof(uiDocument));

        var document = uiDocument.Document;
        // A UI document with no open document makes this a no-op rather than an error, though the
        // UI document itself must be non-null.
        if (document is null)
        {
            return;
        }

        // The coordinator is reset before drawing so the redraw reflects the reset state, and the
        // refresh comes last so the redraw becomes visible.
        _pushPinCoordinator.Reset();
        _pushPinDrawingCoordinator.DrawPushPinsOnActiveView(document);
        _viewHelpers.RefreshViews(uiDocument);
    }
}
