// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.Connection, which part 017 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.Connection
{
    internal static class NamespaceAnchor
    {
    }
}
