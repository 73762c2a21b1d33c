// Stand-in for the desktop sync service's client proxies: the ChildOptions data contract.
namespace ValvaVel.API.Proxies
{
    public class ChildOptions
    {
    }
}
