// Stand-in for the steel automation COM library: the bolt-hole definition coclass interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface BoltHoleDefinition : IBoltHoleDefinition
    {
    }
}
