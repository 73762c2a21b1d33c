// Stand-in for the fabrication events client: EventsClientOptions, where the events service is (bound from the "events" settings).
namespace Autodesk.Fabrication.Events.Client
{
    public class EventsClientOptions
    {
        public string Url { get; set; }
    }
}
