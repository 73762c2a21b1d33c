/*
 * Immutable pair of the push pins to draw on a view and the Guid of the selected one. The drawer
 * compares a snapshot like this with the pins it has already drawn.
 */
using Autodesk.Extensions;
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    public class DrawablePushPinsSnapshot
    {
        public DrawablePushPinsSnapshot(IList<IPushPinToDrawOnView> pushPinsToDraw, Guid selectedDrawablePushPinId)
        {
            Check.IsNotNull(pushPinsToDraw, nameof(pushPinsToDraw));
            Check.IsNotNull(selectedDrawablePushPinId, nameof(selectedDrawablePushPinId));

            // The list is cast, not copied, so later changes to the caller's list show through.
            // Any IList that does not also implement IReadOnlyList throws InvalidCastException
            // here; List<T> and arrays implement both.
            DrawablePushPins = (IReadOnlyList<IPushPinToDrawOnView>)pushPinsToDraw;
            SelectedDrawablePushPinId = selectedDrawablePushPinId;
        }

        public IReadOnlyList<IPushPinToDrawOnView> DrawablePushPins { get; }

        public Guid SelectedDrawablePushPinId { get; }
    }
}
