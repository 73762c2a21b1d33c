// Stand-in for the steel automation COM library: the plate coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface plate : IPlate
    {
    }
}
