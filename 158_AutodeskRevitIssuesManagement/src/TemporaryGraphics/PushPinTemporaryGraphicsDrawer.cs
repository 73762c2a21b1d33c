/*
 * Draws push pins into the active Revit view as temporary-graphics in-canvas controls. It keeps a
 * map from each control id to the pin that control shows. Draw asks the change calculator to
 * compare the new snapshot with the pins already drawn and with the old and new selected ids. It
 * then removes the controls of pins reported removed and adds bitmap controls for pins reported
 * added. Reset removes every control, and GetPushPinOnView maps a clicked control index back to
 * its pin's Guid. Both the map and the last-selected id are shared by all of these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Mocking;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.Issues.Management.PushPins;

namespace Autodesk.Revit.Issues.Management.TemporaryGraphics
{
    public class PushPinTemporaryGraphicsDrawer : IPushPinDrawer
    {
        private readonly IAdapterFactory _adapterFactory;
        private readonly IPushPinChangeCalculator _pushPinChangeCalculator;
        private readonly string _iconDirectory;
        private readonly IFile _file;
        /// <summary>
        /// Keyed by the control id that AddControl returned. The values are the pins currently on
        /// screen, and they are handed to the calculator as the existing set.
        /// </summary>
        private readonly Dictionary<int, IPushPinToDrawOnView> _pushPins = new Dictionary<int, IPushPinToDrawOnView>();
        /// <summary>
        /// Guid of the drawn pin that uses a selected icon, or Guid.Empty when there is none. It is
        /// set when that pin is added and cleared when the pin is removed or on Reset.
        /// </summary>
        private Guid _lastSelectedPushPinId = Guid.Empty;

        public PushPinTemporaryGraphicsDrawer(IAdapterFactory adapterFactory, IPushPinChangeCalculator pushPinChangeCalculator, IFile file)
        {
            _adapterFactory = adapterFactory ?? throw new ArgumentNullException(nameof(adapterFactory));
            _pushPinChangeCalculator = pushPinChangeCalculator ?? throw new ArgumentNullException(nameof(pushPinChangeCalculator));
            _file = file ?? throw new ArgumentNullException(nameof(file));

            // Icons live in a TemporaryGraphics\PushPinGraphics folder beside the add-in assembly.
            // Paths are joined with backslashes.
            _iconDirectory = System.IO.Path.GetDirectoryName(GetType().Assembly.Location) +
                             @"\TemporaryGraphics\PushPinGraphics";
        }

        public void Draw(IDocument document, DrawablePushPinsSnapshot drawablePushPinsSnapshot)
        {
            Check.IsNotNull(document, nameof(document));
            Check.IsNotNull(drawablePushPinsSnapshot, nameof(drawablePushPinsSnapshot));

            ITemporaryGraphicsManager temporaryGraphicsManager = _adapterFactory.TemporaryGraphics.GetManager(document);
            UpdatePushPins(temporaryGraphicsManager, drawablePushPinsSnapshot, document);
        }

        public void Reset(IDocument document)
        {
            if (document is null)
                throw new ArgumentNullException(nameof(document));

            ITemporaryGraphicsManager temporaryGraphicsManager = _adapterFactory.TemporaryGraphics.GetManager(document);
            ClearTemporaryGraphics(temporaryGraphicsManager);
        }

        public Guid GetPushPinOnView(int index)
        {
            // When no key matches, FirstOrDefault yields a default pair whose Value is null, so
            // unknown indexes return Guid.Empty.
            var result = _pushPins.FirstOrDefault(x => x.Key == index);
            if (result.Value is null)
                return Guid.Empty;

            return result.Value.Guid;
        }

        private void UpdatePushPins(ITemporaryGraphicsManager temporaryGraphicsManager, DrawablePushPinsSnapshot drawablePushPinsSnapshot, IDocument document)
        {
            Check.IsNotNull(drawablePushPinsSnapshot, nameof(drawablePushPinsSnapshot));

            // Each list is copied with ToList. The calculator gets the snapshot pins, the pins
            // drawn now, and both the new and the previous selected ids.
            VisiblePushPinsChangeSummary pushPinsChanges = _pushPinChangeCalculator.GetPushPinChanges(drawablePushPinsSnapshot.DrawablePushPins.ToList(), _pushPins.Values.ToList(), drawablePushPinsSnapshot.SelectedDrawablePushPinId, _lastSelectedPushPinId);
            // With no changes, nothing is removed or added and the state stays as it is.
            if (!pushPinsChanges.Any())
                return;

            // Removal must come first. RemovePushPins drops every map entry whose Guid is listed,
            // so if it ran after the additions it would also delete newly added controls for pins
            // with the same Guid.
            RemovePushPins(temporaryGraphicsManager, pushPinsChanges.RemovedPushPins);
            // Additions arrive as Guids and are resolved against the snapshot. A Guid that matches
            // no snapshot pin is ignored.
            List<IPushPinToDrawOnView> pushPinsToAdd = drawablePushPinsSnapshot.DrawablePushPins.Where(x => pushPinsChanges.AddedPushPins.Contains(x.Guid)).ToList();
            AddPushPins(temporaryGraphicsManager, pushPinsToAdd, drawablePushPinsSnapshot.SelectedDrawablePushPinId, document);
        }

        private void AddPushPins(ITemporaryGraphicsManager temporaryGraphicsManager, IList<IPushPinToDrawOnView> pushPinsToAdd, Guid selectedPushPinId, IDocument document)
        {
            IView documentView = document.ActiveView;

            // The view may be null or no longer valid.
            if (documentView is null || !documentView.IsValidObject)
                return;

            foreach (var pushPin in pushPinsToAdd)
            {
                bool isAccurate = pushPin.IsAccurate;
                bool isCurrentPushPinSelected = pushPin.Guid == selectedPushPinId;

                // The colour-specific icon is tried first, then the default icon. For a red pin
                // (255, 0, 0) that is selected and accurate, this is
                // "...\selected-accurate-25500.bmp". If it is missing,
                // "...\selected-accurate-defaultstatus.bmp" is tried. If both are missing, the pin
                // gets no control and no map entry.
                string imagePath = GetImagePath(pushPin, isCurrentPushPinSelected, isAccurate);
                if (!_file.Exists(imagePath))
                {
                    imagePath = GetDefaultImagePath(isCurrentPushPinSelected, isAccurate);
                    if (!_file.Exists(imagePath))
                        continue;
                }

                IInCanvasControlData graphicsData = _adapterFactory.TemporaryGraphics.CreateInCanvasControlData(imagePath, pushPin.PositionOnView);
                IElementId viewElementId = documentView.Id;
                // Dictionary.Add throws if the manager returns an id that is already in the map.
                int controlId = temporaryGraphicsManager.AddControl(graphicsData, viewElementId);
                _pushPins.Add(controlId, pushPin);
                // The selection is recorded only once its pin has actually been drawn.
                if (isCurrentPushPinSelected)
                    _lastSelectedPushPinId = pushPin.Guid;
            }
        }

        private void RemovePushPins(ITemporaryGraphicsManager temporaryGraphicsManager, IList<Guid> pushPinsToRemove)
        {
            // Iterates a copy of the entries so that _pushPins can be changed inside the loop.
            List<KeyValuePair<int, IPushPinToDrawOnView>> existingPushPins = _pushPins.ToList();
            existingPushPins.ForEach(x =>
            {
                if (pushPinsToRemove.Contains(x.Value.Guid))
                {
                    temporaryGraphicsManager.RemoveControl(x.Key);
                    if (x.Value.Guid == _lastSelectedPushPinId)
                        _lastSelectedPushPinId = Guid.Empty;
                    _pushPins.Remove(x.Key);
                }
            });
        }

        private string GetImagePath(IPushPinToDrawOnView pushPin, bool isSelected = false, bool isAccurate = true)
        {
            var r = pushPin.Color.R;
            var g = pushPin.Color.G;
            var b = pushPin.Color.B;
            // The decimal components are joined with no separator. For example, (0, 128, 255)
            // gives "0128255".
            string colorRgb = $"{r}{g}{b}";

            string imagePath = BuildImagePath(isSelected, isAccurate, colorRgb);
            return imagePath;
        }

        private string GetDefaultImagePath(bool isSelected = false, bool isAccurate = true)
        {
            string imagePath = BuildImagePath(isSelected, isAccurate, "defaultstatus");
            return imagePath;
        }

        private string BuildImagePath(bool isSelected, bool isAccurate, string statusIdentifier)
        {
            string selectionIdentifier = isSelected ? "selected" : "deselected";
            string accuracyIdentifier = isAccurate ? "accurate" : "inaccurate";
            // Produces names such as "deselected-inaccurate-defaultstatus.bmp" in the icon
            // directory.
            string imagePath = $@"{_iconDirectory}\{selectionIdentifier}-{accuracyIdentifier}-{statusIdentifier}.bmp";
            return imagePath;
        }

        private void ClearTemporaryGraphics(ITemporaryGraphicsManager temporaryGraphicsManager)
        {
            // The loop only calls the manager and does not change the dictionary, so iterating
            // Keys directly is fine. The map is cleared after the loop.
            foreach (var key in _pushPins.Keys)
            {
                temporaryGraphicsManager.RemoveControl(key);
            }
            _pushPins.Clear();
            _lastSelectedPushPinId = Guid.Empty;
        }
    }
}
