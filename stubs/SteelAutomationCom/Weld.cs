// Stand-in for the steel automation COM library: the weld coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface Weld : IWeld
    {
    }
}
