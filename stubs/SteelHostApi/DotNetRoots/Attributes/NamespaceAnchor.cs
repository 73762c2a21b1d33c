// Stand-in for the steel host's managed API: the DotNetRoots.Attributes namespace (a placeholder; imported).
namespace Autodesk.AdvanceSteel.DotNetRoots.Attributes
{
    internal static class NamespaceAnchor
    {
    }
}
