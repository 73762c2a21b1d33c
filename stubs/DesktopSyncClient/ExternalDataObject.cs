// Stand-in for the desktop sync service's client proxies: the ExternalDataObject data contract.
namespace ValvaVel.API.Proxies
{
    public class ExternalDataObject
    {
    }
}
