// Stand-in for the desktop sync service's client proxies: the service's provider fault detail.
namespace ValvaVel.API.Proxies
{
    public class ProviderFault
    {
        public string Provider { get; set; }
    }
}
