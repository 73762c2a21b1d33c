// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.DotNetRoots.Utility (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.DotNetRoots.Utility
{
    internal static class NamespaceAnchor
    {
    }
}
