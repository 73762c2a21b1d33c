// Stand-in for the desktop sync service's client proxies: the drop effect the service answers.
namespace ValvaVel.API.Proxies
{
    public enum DropEffect
    {
    }
}
