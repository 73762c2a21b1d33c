// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.DotNetRoots.RTFError, which part 017 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.DotNetRoots.RTFError
{
    internal static class NamespaceAnchor
    {
    }
}
