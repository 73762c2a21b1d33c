// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.DatabaseServices, which parts 017 and 056 import but use nothing from.
namespace Autodesk.AdvanceSteel.DatabaseServices
{
    internal static class NamespaceAnchor
    {
    }
}
