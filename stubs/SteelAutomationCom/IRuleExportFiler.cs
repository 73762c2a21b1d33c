// Stand-in for the steel automation COM library: the interface a rule exports its data through.
namespace AstSTEELAUTOMATIONLib
{
    public interface IRuleExportFiler
    {
        void writeItem(object Val, string atStr);
    }
}
