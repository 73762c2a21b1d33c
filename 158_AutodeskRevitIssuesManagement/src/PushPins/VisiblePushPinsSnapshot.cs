/*
 * Pairs the pushpins visible in a view with the selected pushpin's ID, as input for
 * VisibleToDrawablePushPinConverter.
 */
using System;
using System.Collections.Generic;
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.PushPins;

public class VisiblePushPinsSnapshot
{
    public VisiblePushPinsSnapshot(IList<IPushPin> visiblePushPins, Guid selectedPushPinId)
    {
        Check.IsNotNull(visiblePushPins, "visiblePushPins");
        Check.IsNotNull(selectedPushPinId, "selectedPushPinId");
        // The caller's list is cast, not copied, so it must also implement IReadOnlyList (List and
        // arrays do), and later changes to it show through the snapshot.
        VisiblePushPins = (IReadOnlyList<IPushPin>)visiblePushPins;
        SelectedVisiblePushPinId = selectedPushPinId;
    }

    public IReadOnlyList<IPushPin> VisiblePushPins { get; }

    public Guid SelectedVisiblePushPinId { get; }
}
