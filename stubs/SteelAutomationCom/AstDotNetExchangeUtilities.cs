// Stand-in for the steel automation COM library: the kernel event channel handed to managed dialogs.
namespace AstSTEELAUTOMATIONLib
{
    public interface AstDotNetExchangeUtilities
    {
    }
}
