// Stand-in for the desktop sync service's client proxies: the TranslationResult data contract.
namespace ValvaVel.API.Proxies
{
    public class TranslationResult
    {
    }
}
