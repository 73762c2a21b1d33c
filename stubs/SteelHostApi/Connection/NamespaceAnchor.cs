// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.Connection, which parts import but use nothing from.
namespace Autodesk.AdvanceSteel.Connection
{
    internal static class NamespaceAnchor
    {
    }
}
