// Stand-in for the steel automation COM library: the interface of a straight beam.
namespace AstSTEELAUTOMATIONLib
{
    public interface IStraightBeam : IBeam
    {
    }
}
