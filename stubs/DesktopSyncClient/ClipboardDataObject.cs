// Stand-in for the desktop sync service's client proxies: the ClipboardDataObject data contract.
namespace ValvaVel.API.Proxies
{
    public class ClipboardDataObject
    {
    }
}
