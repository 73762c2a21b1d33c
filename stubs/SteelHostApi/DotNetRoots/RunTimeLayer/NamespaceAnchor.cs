// Stand-in for the steel host's managed API: the Autodesk.AdvanceSteel.DotNetRoots.RunTimeLayer namespace (a placeholder; imported, nothing used).
namespace Autodesk.AdvanceSteel.DotNetRoots.RunTimeLayer
{
    internal static class NamespaceAnchor
    {
    }
}
