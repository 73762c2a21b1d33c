// Stand-in for the steel host's managed API: the DotNetRoots.Lib namespace (a placeholder; imported).
namespace Autodesk.AdvanceSteel.DotNetRoots.Lib
{
    internal static class NamespaceAnchor
    {
    }
}
