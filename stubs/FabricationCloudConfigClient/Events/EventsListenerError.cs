// Stand-in for the fabrication events client: EventsListenerError, a listener that failed (its configuration or user id).
namespace Autodesk.Fabrication.Events.Client
{
    public class EventsListenerError
    {
        public string EventListenerId { get; set; }
        public EventType EventType { get; set; }
    }
}
