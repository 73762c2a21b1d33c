using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    /// <inheritdoc/>
    public class PushPinChangeCalculator : IPushPinChangeCalculator
    {
        /// <summary>
        /// Compares the new and the old push pins of the view to identify which ones were added and which ones were removed.
        /// </summary>
        /// <param name="newPushPins">New items in the push pin directory.</param>
        /// <param name="oldPushPins">The older push pin directory.</param>
        /// <param name="newSelectedPushPinId">Identifies the newly selected Issues.</param>
        /// <param name="oldSelectedPushPinId">Identifies the issue that used to be selected.</param>
        /// <returns>PushPinChanges</returns>
        public VisiblePushPinsChangeSummary GetPushPinChanges(
            IList<IPushPinToDrawOnView> newPushPins,
            IList<IPushPinToDrawOnView> oldPushPins,
            Guid newSelectedPushPinId,
            Guid oldSelectedPushPinId)
        {
            // Creating this list of ids to deterministically keep track of which items need to be added and removed.
            // Using list properties to track changes and figure out which ones to move around adding and removing to the view.
            IEnumerable<string> newPushPinKeys = newPushPins.Select(x => GetPushPinChangeablePropertiesKey(x, newSelectedPushPinId));
            // The key includes the selection flag, so each list is keyed with its own selected id.
            // When the selection moves, both the old and the new selected pin count as removed and
            // then added, which makes them redraw.
            IEnumerable<string> oldPushPinKeys = oldPushPins.Select(x => GetPushPinChangeablePropertiesKey(x, oldSelectedPushPinId));

            // Contains runs over a lazy Select, so keys are rebuilt for each lookup. The cost is
            // quadratic in pin count, but each side is enumerated only here.
            List<IPushPinToDrawOnView> addedPushPins = newPushPins.Where(x => !oldPushPinKeys.Contains(GetPushPinChangeablePropertiesKey(x, newSelectedPushPinId))).ToList();
            // A pin whose color or selection changed shows up in both the added and the removed
            // lists under the same Guid.
            List<IPushPinToDrawOnView> removedPushPins = oldPushPins.Where(x => !newPushPinKeys.Contains(GetPushPinChangeablePropertiesKey(x, oldSelectedPushPinId))).ToList();

            VisiblePushPinsChangeSummary visiblePushPinsChangeSummary = new VisiblePushPinsChangeSummary();

            visiblePushPinsChangeSummary.SetAddedPushPins(addedPushPins.Select(x => x.Guid).ToList());
            visiblePushPinsChangeSummary.SetRemovedPushPins(removedPushPins.Select(x => x.Guid).ToList());

            return visiblePushPinsChangeSummary;
        }

        /// <summary>
        /// Gets a Unique string key for the provided <paramref name="pushPin"/>.
        /// </summary>
        /// <remarks>
        /// That string key is composed of the push pin its Guid (string), its color (the R, G and B values) and whether
        /// it is the selected push pin (True or False).
        /// </remarks>
        /// <param name="pushPin">The push pin.</param>
        /// <param name="selectedIssueId">The ID of selected issue.</param>
        /// <returns>A unique string key.</returns>
        private static string GetPushPinChangeablePropertiesKey(IPushPinToDrawOnView pushPin, Guid selectedIssueId)
        {
            // The color parts are joined without separators, so different colors can give the same
            // text; for example R=1, G=23 and R=12, G=3 both give "123" when B matches.
            return string.Concat(new List<string>()
            {
                pushPin.Guid.ToString("D", CultureInfo.InvariantCulture),
                $"{pushPin.Color.R.ToString(CultureInfo.InvariantCulture)}{pushPin.Color.G.ToString(CultureInfo.InvariantCulture)}{pushPin.Color.B.ToString(CultureInfo.InvariantCulture)}",
                (pushPin.Guid == selectedIssueId).ToString(CultureInfo.InvariantCulture),
            });
        }
    }
}
