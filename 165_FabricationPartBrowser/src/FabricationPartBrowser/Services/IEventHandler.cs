/*
 * Declares the single event callback for owners passed to StartEventsForConfig.
 */
using System.Collections.Concurrent;
using Autodesk.Fabrication.Common.Entities.Events;

namespace FabricationPartBrowser.Services
{
    public interface IEventHandler
    {
        void HandleEvent(Event ev);
    }
}
