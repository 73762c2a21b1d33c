/*
 * Requests a push-pin redraw by posting a DrawPushPinsRevitEvent to the scoped Revit event queue.
 * It passes CancellationToken.None, so no caller can cancel a posted request. The constructor
 * rejects a null queue.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Eventing.PushPins;
using System.Threading;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    public class DrawPushPinsSequencer : IDrawPushPinsSequencer
    {
        private readonly IScopedRevitEventQueue _scopedRevitEventQueue;
        public DrawPushPinsSequencer(IScopedRevitEventQueue scopedRevitEventQueue)
        {
            Check.IsNotNull(scopedRevitEventQueue, nameof(scopedRevitEventQueue));
            _scopedRevitEventQueue = scopedRevitEventQueue;
        }

        public void TriggerPushPinDrawing()
        {
            _scopedRevitEventQueue.Post<DrawPushPinsRevitEvent>(CancellationToken.None);
        }
    }
}
