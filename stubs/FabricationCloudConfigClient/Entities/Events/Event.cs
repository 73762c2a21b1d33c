// Stand-in for the fabrication cloud entities library: Event, a change the cloud announces to its listeners.
namespace Autodesk.Fabrication.Common.Entities.Events
{
    public class Event
    {
        public EventMessage Message { get; set; }
    }
}
