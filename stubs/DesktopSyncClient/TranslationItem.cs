// Stand-in for the desktop sync service's client proxies: the TranslationItem data contract.
namespace ValvaVel.API.Proxies
{
    public class TranslationItem
    {
    }
}
