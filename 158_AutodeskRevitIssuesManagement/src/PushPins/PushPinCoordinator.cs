/*
 * Holds the current push pins in a thread-safe dictionary keyed by Guid, together with a
 * lock-guarded selected pin id, and serves filtered snapshots of them. Writers replace pins one
 * Guid at a time or swap in a whole list. Readers copy the dictionary values, filter them for the
 * 3D view or for one view, and report the selected id only when that pin is in the filtered list.
 * Both snapshot methods return an empty snapshot while the application state hides the pins or the
 * issues pane.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Extensions;
using Autodesk.Extensions.Collections;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.Helpers;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    /// <summary>
    /// Responsible for maintaining the Issues Push Pins in an in-memory data-container.
    /// </summary>
    public class PushPinCoordinator : IPushPinCoordinator
    {
        private readonly IApplicationState _state;
        /// <summary>
        /// Keyed by each pin's Guid, so a second pin with the same Guid replaces the first.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IPushPin> _pushPins;
        private readonly IViewHelpers _viewHelpers;
        private readonly object _selectedPushPinIdLock = new object();

        /// <summary>
        /// Guid.Empty means nothing is selected; the lock keeps reads and writes of this multi-word
        /// struct consistent across threads.
        /// </summary>
        private Guid _selectedPushPinId = Guid.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="PushPinCoordinator"/> class.
        /// </summary>
        public PushPinCoordinator(IApplicationState state, IViewHelpers viewHelpers)
        {
            _viewHelpers = viewHelpers;
            _state = state;
            _pushPins = new ConcurrentDictionary<Guid, IPushPin>();
        }

        /// <inheritdoc />
        public Guid SelectedPushPinId
        {
            get
            {
                lock (_selectedPushPinIdLock)
                {
                    return _selectedPushPinId;
                }
            }
            set
            {
                lock (_selectedPushPinIdLock)
                {
                    _selectedPushPinId = value;
                }
            }
        }

        /// <inheritdoc />
        public void AddOrUpdate(IPushPin pushPin)
        {
            if (pushPin is null)
            {
                throw new ArgumentNullException(nameof(pushPin));
            }

            // The last write wins: the update delegate ignores the existing pin and stores the new
            // one.
            _pushPins.AddOrUpdate(pushPin.Guid, pushPin, (pushPinId, existingPushPin) => pushPin);
        }

        /// <inheritdoc />
        public void SetAllPushPins(IList<IPushPin> pushPins)
        {
            // Clearing first drops every pin absent from the list; a null element throws partway
            // through, leaving the earlier pins stored.
            _pushPins.Clear();
            pushPins.ForEach(x => AddOrUpdate(x));
        }

        /// <inheritdoc />
        public IPushPin TryGet(Guid identifier)
        {
            // Returns null instead of throwing when the Guid is unknown.
            if (_pushPins.TryGetValue(identifier, out IPushPin value))
            {
                return value;
            }

            return null;
        }

        /// <inheritdoc/>
        public bool TryRemove(Guid identifier)
        {
            return _pushPins.TryRemove(identifier, out _);
        }

        /// <inheritdoc/>
        public void Reset()
        {
            _pushPins.Clear();
            // Clearing the selection too means a pin re-added later with the same Guid does not
            // come back selected.
            SelectedPushPinId = Guid.Empty;
        }

        /// <inheritdoc />
        public VisiblePushPinsSnapshot GetAllVisible3DPushPins()
        {
            // Either hide flag gives an empty snapshot with no selection, so the drawer gets
            // nothing to show.
            if (_state.PushPinsHidden || (_state.IssuesPaneHidden))
            {
                return new VisiblePushPinsSnapshot(new List<IPushPin>(), Guid.Empty);
            }

            // ToList copies the values at this moment, so filtering works on a fixed list while
            // other threads may keep changing the dictionary.
            List<IPushPin> pushPins = _pushPins.Values.ToList();
            List<IPushPin> filteredPushPins = pushPins.Where(x => x.Is3D).ToList();

            IPushPin selectedPushPin = GetSelectedPushPinFromSnapshot(filteredPushPins);

            return new VisiblePushPinsSnapshot(filteredPushPins, selectedPushPin?.Guid ?? Guid.Empty);
        }

        /// <inheritdoc/>
        public VisiblePushPinsSnapshot GetVisiblePushPinsForView(IView view)
        {
            Check.IsNotNull(view, nameof(view));

            if (_state.PushPinsHidden || (_state.IssuesPaneHidden))
            {
                return new VisiblePushPinsSnapshot(new List<IPushPin>(), Guid.Empty);
            }

            List<IPushPin> pushPins = _pushPins.Values.ToList();

            // A pin with a ViewableId must match the view's UniqueId exactly; a pin without one
            // has its cloud view name translated to a Revit view name and compared with view.Name,
            // and a blank name never matches.
            List<IPushPin> filteredPushPins = pushPins.Where(x => x.ViewableId is null ? (!string.IsNullOrWhiteSpace(x.ViewName) && _viewHelpers.GetRevitViewNameForCloudViewableName(x.ViewName) == view.Name) : x.ViewableId == view.UniqueId).ToList();

            IPushPin selectedPushPin = GetSelectedPushPinFromSnapshot(filteredPushPins);

            return new VisiblePushPinsSnapshot(filteredPushPins, selectedPushPin?.Guid ?? Guid.Empty);
        }

        private IPushPin GetSelectedPushPinFromSnapshot(List<IPushPin> pushPinsSnapshot)
        {
            // The id is read once under the lock, so every comparison in Find uses the same value;
            // a selected pin outside the filtered list gives null, which the callers turn into
            // Guid.Empty.
            Guid selectedPushPinSnapshotId = SelectedPushPinId;
            return pushPinsSnapshot.Find(x => x.Guid == selectedPushPinSnapshotId);
        }
    }
}
