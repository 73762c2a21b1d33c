// Stand-in for the steel host's connection API: notifications a joint's dialog receives.
namespace Autodesk.AdvanceSteel.Connection
{
    public interface IJointUINotifications
    {
    }
}
