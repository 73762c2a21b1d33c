// Stand-in for the desktop sync service's client proxies: the PropertyValues data contract.
namespace ValvaVel.API.Proxies
{
    public class PropertyValues
    {
    }
}
