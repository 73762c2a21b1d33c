// Stand-in for the desktop sync service's client proxies: the PropertySettings data contract.
namespace ValvaVel.API.Proxies
{
    public class PropertySettings
    {
    }
}
