// Stand-in for the desktop sync service's client proxies: the ItemWithPermanentId data contract.
namespace ValvaVel.API.Proxies
{
    public class ItemWithPermanentId
    {
    }
}
