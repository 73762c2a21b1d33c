// Stand-in for the steel automation COM library: the joint coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface Joint : IJoint
    {
    }
}
