// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.DotNetRoots.Utility, which part 017 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.DotNetRoots.Utility
{
    internal static class NamespaceAnchor
    {
    }
}
