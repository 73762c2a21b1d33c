// Stand-in for the fabrication cloud entities library: EventConfig, the configuration an event is about.
namespace Autodesk.Fabrication.Common.Entities.Events
{
    public class EventConfig
    {
        public string Id { get; set; }
    }
}
