// Stand-in for the desktop sync service's client proxies: the CommandResult data contract.
namespace ValvaVel.API.Proxies
{
    public class CommandResult
    {
    }
}
