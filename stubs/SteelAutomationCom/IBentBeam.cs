// Stand-in for the steel automation COM library: the interface of a curved beam.
namespace AstSTEELAUTOMATIONLib
{
    public interface IBentBeam : IBeam
    {
    }
}
