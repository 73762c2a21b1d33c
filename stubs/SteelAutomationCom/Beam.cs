// Stand-in for the steel automation COM library: the beam coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface Beam : IBeam
    {
    }
}
