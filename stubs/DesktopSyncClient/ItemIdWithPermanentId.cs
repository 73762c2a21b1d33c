// Stand-in for the desktop sync service's client proxies: the ItemIdWithPermanentId data contract.
namespace ValvaVel.API.Proxies
{
    public class ItemIdWithPermanentId
    {
    }
}
