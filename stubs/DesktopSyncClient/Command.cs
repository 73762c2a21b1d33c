// Stand-in for the desktop sync service's client proxies: the Command data contract.
namespace ValvaVel.API.Proxies
{
    public class Command
    {
    }
}
