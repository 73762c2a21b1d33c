/*
 * Draws the push pins on the active Revit view and then refreshes the views. The active UI
 * document is fetched from the provider each time the event runs rather than fixed at
 * construction, and the cancellation token is not read.
 */
using System.Threading;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.PushPins;

namespace Autodesk.Revit.Issues.Management.Eventing.PushPins
{
    public class DrawPushPinsRevitEvent : IRevitEvent
    {
        private readonly IRevitActiveUIDocumentProvider _revitActiveUIDocumentProvider;
        private readonly IPushPinDrawingCoordinator _pushPinDrawingCoordinator;
        private readonly IViewHelpers _viewHelpers;

        public DrawPushPinsRevitEvent
        (
            IRevitActiveUIDocumentProvider revitActiveUIDocumentProvider,
            IPushPinDrawingCoordinator pushPinDrawingCoordinator,
            IViewHelpers viewHelpers
        )
        {
            Check.IsNotNull(revitActiveUIDocumentProvider, nameof(revitActiveUIDocumentProvider));
            Check.IsNotNull(pushPinDrawingCoordinator, nameof(pushPinDrawingCoordinator));
            Check.IsNotNull(viewHelpers, nameof(viewHelpers));

            _revitActiveUIDocumentProvider = revitActiveUIDocumentProvider;
            _pushPinDrawingCoordinator = pushPinDrawingCoordinator;
            _viewHelpers = viewHelpers;
        }

        public void Execute(CancellationToken ct)
        {
            // Null when no UI document is active, in which case nothing is drawn.
            var uiDocument = this._revitActiveUIDocumentProvider.Active;

            if (uiDocument != null)
            {
                // Despite the variable name this holds the Revit document; when it is null the
                // call ends before any drawing.
                var uiApplication = uiDocument.Document;

                if (uiApplication is null)
                    return;

                this._pushPinDrawingCoordinator.DrawPushPinsOnActiveView(uiApplication);
                // The refresh comes after drawing, so it covers the pins just drawn.
                this._viewHelpers.RefreshViews(uiDocument);
            }
        }
    }
}
