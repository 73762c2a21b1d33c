// Stand-in for the desktop sync service's client proxies: the ItemId data contract.
namespace ValvaVel.API.Proxies
{
    public class ItemId
    {
    }
}
