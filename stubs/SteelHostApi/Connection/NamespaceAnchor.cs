// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.Connection (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.Connection
{
    internal static class NamespaceAnchor
    {
    }
}
