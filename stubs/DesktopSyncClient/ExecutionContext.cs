// Stand-in for the desktop sync service's client proxies: the ExecutionContext data contract.
namespace ValvaVel.API.Proxies
{
    public class ExecutionContext
    {
    }
}
