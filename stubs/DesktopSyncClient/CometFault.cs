// Stand-in for the desktop sync service's client proxies: the service's fault detail.
namespace ValvaVel.API.Proxies
{
    public class CometFault
    {
        public string Details { get; set; }
    }
}
