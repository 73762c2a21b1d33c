// Stand-in for the steel automation COM library: the object-array coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface AstObjectsArr : IAstObjectsArr
    {
    }
}
