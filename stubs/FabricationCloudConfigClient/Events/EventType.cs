// Stand-in for the fabrication events client: EventType, whether a listener follows a configuration or a user.
namespace Autodesk.Fabrication.Events.Client
{
    public enum EventType
    {
        Config,
        User
    }
}
