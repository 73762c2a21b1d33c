// Stand-in for the steel automation COM library: the role coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface Role : IRole
    {
    }
}
