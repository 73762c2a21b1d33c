// Stand-in for the steel automation COM library: the bolt-pattern coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface Bolt : IBolt
    {
    }
}
