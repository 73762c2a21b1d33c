// Stand-in for the fabrication cloud entities library: EventMessage, the body of a cloud event.
namespace Autodesk.Fabrication.Common.Entities.Events
{
    public class EventMessage
    {
        public EventConfig Config { get; set; }
    }
}
