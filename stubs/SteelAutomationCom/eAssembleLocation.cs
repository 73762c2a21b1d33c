// Stand-in for the steel automation COM library: where a bolt or weld is assembled.
namespace AstSTEELAUTOMATIONLib
{
    public enum eAssembleLocation
    {
        kOnSite = 0,
        kInShop = 1
    }
}
