// Stand-in for the desktop sync service's client proxies: the CommandContext data contract.
namespace ValvaVel.API.Proxies
{
    public class CommandContext
    {
    }
}
