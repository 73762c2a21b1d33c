// Stand-in for the desktop sync service's client proxies: the PropertyDefinition data contract.
namespace ValvaVel.API.Proxies
{
    public class PropertyDefinition
    {
    }
}
