// Stand-in for the desktop sync service's client proxies: the ItemWithWorkspace data contract.
namespace ValvaVel.API.Proxies
{
    public class ItemWithWorkspace
    {
    }
}
