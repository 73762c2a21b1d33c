// Stand-in for the steel host's managed API: the grid namespace (a placeholder; imported, nothing used).
namespace Autodesk.AdvanceSteel.DotNetRoots.Grid
{
    internal static class NamespaceAnchor
    {
    }
}
