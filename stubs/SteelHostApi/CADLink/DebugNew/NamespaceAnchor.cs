// Stand-in for the steel host's managed API: the CADLink.DebugNew namespace (a placeholder; imported).
namespace Autodesk.AdvanceSteel.CADLink.DebugNew
{
    internal static class NamespaceAnchor
    {
    }
}
