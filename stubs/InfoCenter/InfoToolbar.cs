// Stand-in for the info-center library: InfoToolbar, the search-and-help toolbar at the top of the host's window.
namespace Autodesk.Internal.InfoCenter
{
    public class InfoToolbar
    {
    }
}
