// Stand-in for the steel host's managed API: the Autodesk.AdvanceSteel.DotNetRoots.Messaging namespace (a placeholder; imported, nothing used).
namespace Autodesk.AdvanceSteel.DotNetRoots.Messaging
{
    internal static class NamespaceAnchor
    {
    }
}
