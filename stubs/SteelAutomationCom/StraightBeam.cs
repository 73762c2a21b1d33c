// Stand-in for the steel automation COM library: the straight-beam coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface StraightBeam : IStraightBeam
    {
    }
}
