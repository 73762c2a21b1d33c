// Stand-in for the steel host's managed API: the Autodesk.AdvanceSteel.DatabaseAccess namespace (a placeholder; imported, nothing used).
namespace Autodesk.AdvanceSteel.DatabaseAccess
{
    internal static class NamespaceAnchor
    {
    }
}
