/*
 * Reacts to the push pin that the coordinator currently marks as selected. It clears the Revit
 * selection, looks up that pin, activates its view and selects the model element the pin points
 * to. When the activated view is the add-in's custom issues view, the view's phase is changed to
 * the phase in which that element was created, inside its own transaction. Every step uses the UI
 * document captured at construction, and the cancellation token is never read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.PushPins;
using Autodesk.Revit.Issues.Management.Views;

namespace Autodesk.Revit.Issues.Management.Eventing.PushPins
{
    public class ActivatePushPinViewRevitEvent : IRevitEvent
    {
        private readonly IUIDocument _activeDocument;
        private readonly IPushPinCoordinator _pushPinCoordinator;
        private readonly IPushPinViewActivator _pushPinViewActivator;
        private readonly ICustomViewManager _customViewManager;
        private readonly IAdapterFactory _adapterFactory;

        public ActivatePushPinViewRevitEvent
        (
            IUIDocument activeDocument,
            IPushPinCoordinator pushPinCoordinator,
            IPushPinViewActivator pushPinViewActivator,
            ICustomViewManager customViewManager,
            IAdapterFactory adapterFactory
        )
        {
            Check.IsNotNull(activeDocument, nameof(activeDocument));
            Check.IsNotNull(pushPinCoordinator, nameof(pushPinCoordinator));
            Check.IsNotNull(pushPinViewActivator, nameof(pushPinViewActivator));
            Check.IsNotNull(customViewManager, nameof(customViewManager));
            Check.IsNotNull(adapterFactory, nameof(adapterFactory));

            this._activeDocument = activeDocument;
            this._pushPinCoordinator = pushPinCoordinator;
            this._pushPinViewActivator = pushPinViewActivator;
            this._customViewManager = customViewManager;
            this._adapterFactory = adapterFactory;
        }

        public void Execute(CancellationToken ct)
        {
            var pushPinId = this._pushPinCoordinator.SelectedPushPinId;
            var pushPin = this._pushPinCoordinator.TryGet(pushPinId);
            // The selection is cleared before the null check, so the previous selection is dropped
            // even when no push pin is found.
            this.ResetObjectSelection(this._activeDocument);

            if (pushPin == null)
                return;

            // The view is activated before the element lookup, so it changes even when the pin has
            // no matching element; a null result only skips the phase step further down.
            var activatedView = this._pushPinViewActivator.ActivatePushPinView(pushPin, this._activeDocument);
            var pushPinElement = this.GetPushPinElement(pushPin, this._activeDocument);

            if (pushPinElement != null)
            {
                this.SelectObject(pushPinElement, this._activeDocument);
                var document = this._activeDocument.Document;

                // The phase is only adjusted when there is a document, a view was activated, and
                // that view's name matches the custom issues view name.
                if (document is not null && activatedView is not null && this.IsCustomView(activatedView, document))
                {
                    this.SetPhaseOfActivatedViewToElementCreatedPhase(pushPinElement, activatedView, document);
                }
            }
        }

        /// <summary>
        /// Reads the view's phase parameter and the element's created phase; only when they differ
        /// does it set the view's phase, so an already matching view causes no model change.
        /// </summary>
        private void SetPhaseOfActivatedViewToElementCreatedPhase(IElement element, IView activatedView, IDocument document)
        {
            IElementId activatedViewsPhaseId = activatedView.GetParameterViewPhase();
            IElementId pushPinsCreatedPhaseId = element.CreatedPhaseId;

            if (!activatedViewsPhaseId.Equals(pushPinsCreatedPhaseId))
            {
                // Revit model changes need a started transaction; the using declaration disposes
                // it when the method exits, including when SetParameterViewPhase throws before
                // Commit.
                using var transaction = this._adapterFactory.CreateTransaction(document);
                transaction.Start("Revit Issues Set Phase Of Custom 3D Issues View");

                activatedView.SetParameterViewPhase(pushPinsCreatedPhaseId);

                transaction.Commit();
            }
        }

        /// <summary>
        /// Matches by name alone, so any view whose name equals the custom issues view name counts
        /// as the custom view.
        /// </summary>
        private bool IsCustomView(IView view, IDocument document)
        {
            return view.Name == this._customViewManager.GetCustomIssuesViewName(document);
        }

        private void ResetObjectSelection(IUIDocument uiDocument)
        {
            var selectElements = new List<IElementId>();
            uiDocument.Selection.SetElementIds(selectElements);
        }

        private IElement GetPushPinElement(IPushPin pushPin, IUIDocument uiDocument)
        {
            var elementId = pushPin.ExternalId;

            // An empty ExternalId or the literal "0" is treated as having no element, so nothing
            // gets selected and the phase step is skipped; a missing document also gives null.
            if (string.IsNullOrEmpty(elementId) || string.Equals(elementId, "0", StringComparison.OrdinalIgnoreCase))
                return null;

            return uiDocument.Document?.GetElement(elementId);
        }

        /// <summary>
        /// Replaces the whole selection with this one element rather than adding to it.
        /// </summary>
        private void SelectObject(IElement element, IUIDocument uiDocument)
        {
            var selectElement = new List<IElementId> { element.Id };
            uiDocument.Selection.SetElementIds(selectElement);
        }
    }
}
