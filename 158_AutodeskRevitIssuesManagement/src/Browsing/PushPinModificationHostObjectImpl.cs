using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.PushPins;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    /// <summary>
    /// Implementation behind the push pin host object. It exposes the necessary
    /// methods to modify push pins.
    /// </summary>
    public class PushPinModificationHostObjectImpl : IPushPinModificationHostObjectImpl
    {
        private readonly IApplicationState _applicationState;
        private readonly IScopedRevitEventQueue _scopedRevitEventQueue;
        private readonly IPushPinConverter _pushPinConverter;
        private readonly IPushPinCoordinator _pushPinCoordinator;
        private readonly IDrawPushPinsSequencer _drawPushPinsSequencer;
        private readonly ISetAllPushPinsCoordinator _setAllPushPinsCoordinator;
        private readonly ILogger<PushPinModificationHostObjectImpl> _logger;

        /// <summary>
        /// Constructs a PushPinModificationHostObject
        /// </summary>
        /// <param name="applicationState">Stores the active issue.</param>
        /// <param name="scopedRevitEventQueue">Queues work into the Revit API thread.</param>
        /// <param name="pushPinConverter">Converts push pin data.</param>
        /// <param name="pushPinCoordinator">Knows how to create/update/delete push pins.</param>
        /// <param name="drawPushPinsSequencer">Knows how to draw push pins.</param>
        /// <param name="setAllPushPinsCoordinator">Replaces all push pins of a project.</param>
        /// <param name="backgroundQueue">Queues work onto a background thread.</param>
        /// <param name="logger">Logs things.</param>
        public PushPinModificationHostObjectImpl(IApplicationState applicationState, IScopedRevitEventQueue scopedRevitEventQueue, IPushPinConverter pushPinConverter, IPushPinCoordinator pushPinCoordinator, IDrawPushPinsSequencer drawPushPinsSequencer, ISetAllPushPinsCoordinator setAllPushPinsCoordinator, Background.IBackgroundQueue backgroundQueue, ILogger<PushPinModificationHostObjectImpl> logger)
        {
            Check.IsNotNull(applicationState, nameof(applicationState));
            Check.IsNotNull(scopedRevitEventQueue, nameof(scopedRevitEventQueue));
            Check.IsNotNull(pushPinConverter, nameof(pushPinConverter));
            Check.IsNotNull(pushPinCoordinator, nameof(pushPinCoordinator));
            Check.IsNotNull(drawPushPinsSequencer, nameof(drawPushPinsSequencer));
            Check.IsNotNull(setAllPushPinsCoordinator, nameof(setAllPushPinsCoordinator));
            Check.IsNotNull(backgroundQueue, nameof(backgroundQueue));
            Check.IsNotNull(logger, nameof(logger));

            _applicationState = applicationState;
            _scopedRevitEventQueue = scopedRevitEventQueue;
            _pushPinConverter = pushPinConverter;
            _pushPinCoordinator = pushPinCoordinator;
            _drawPushPinsSequencer = drawPushPinsSequencer;
            _setAllPushPinsCoordinator = setAllPushPinsCoordinator;
            _logger = logger;
        }

        /// <inheritdoc/>
        public void TogglePushPins(bool visible)
        {
            // The state stores hidden and not visible, so the flag is inverted; the redraw runs
            // afterwards so it reads the new value.
            _applicationState.PushPinsHidden = !visible;

            _drawPushPinsSequencer.TriggerPushPinDrawing();
        }

        /// <inheritdoc/>
        public bool GetPushPinsVisible()
        {
            return _applicationState.PushPinsHidden == false;
        }

        /// <inheritdoc/>
        public void AddPushPin(string pushPinData)
        {
            // Data that is null or cannot be converted is dropped with no error and no redraw.
            if (pushPinData != null && _pushPinConverter.TryCreatePushPinFromJson(pushPinData, out var pushPin))
            {
                // An existing pin is updated rather than added twice, and the redraw comes after
                // the change so the view shows it.
                _pushPinCoordinator.AddOrUpdate(pushPin);
                _drawPushPinsSequencer.TriggerPushPinDrawing();
            }
        }

        /// <inheritdoc/>
        public async Task SetAllPushPinsAsync(string[] fullPushPinDataArray, string[] partialPushPinDataArray)
        {
            Check.IsNotNull(fullPushPinDataArray, nameof(fullPushPinDataArray));
            Check.IsNotNull(partialPushPinDataArray, nameof(partialPushPinDataArray));

            var issuesContext = _applicationState.CurrentIssuesContext;
            // Before a model context is ready there is no project id to key the pins on, so the
            // call only logs and returns.
            if (issuesContext == null || !issuesContext.IsReady)
            {
                _logger.LogWarning("Cannot set pushpins - CurrentIssuesContext is not ready");
                return;
            }
            // The project id is stored with a prefix that must be removed first; Guid.Parse throws
            // when what is left is not a GUID.
            var projectPermanentId = Guid.Parse(issuesContext.Model.PermanentId.ProjectId.StripForgePrefix(), CultureInfo.InvariantCulture);

            await _setAllPushPinsCoordinator.SetAllPushPinsAsync(projectPermanentId, fullPushPinDataArray, partialPushPinDataArray).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public void RemovePushPin(string identifier)
        {
            // An identifier that is not a GUID or names no pin changes nothing and draws nothing.
            if (Guid.TryParse(identifier, out var id) && _pushPinCoordinator.TryRemove(id))
            {
                _drawPushPinsSequencer.TriggerPushPinDrawing();
            }
        }

        public void SelectPushPin(string identifier)
        {
            // The selection is stored before the event is queued, so the event activates the view of
            // this pin; an identifier that is not a GUID clears the selection.
            _pushPinCoordinator.SelectedPushPinId = Guid.TryParse(identifier, out var id) ? id : Guid.Empty;
            if (id != Guid.Empty)
            {
                _scopedRevitEventQueue.Post<Eventing.PushPins.ActivatePushPinViewRevitEvent>(CancellationToken.None);
            }
        }

        public void ClearPushPins()
        {
            // The pins are cleared before the redraw, so the drawing reflects the empty set.
            _pushPinCoordinator.Reset();
            _drawPushPinsSequencer.TriggerPushPinDrawing();
        }
    }
}
