// Stand-in for the desktop sync service's client proxies: the Item data contract.
namespace ValvaVel.API.Proxies
{
    public class Item
    {
    }
}
