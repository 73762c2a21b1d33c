// Stand-in for the steel host's managed API: the CADAccess.Graphics namespace (a placeholder; imported).
namespace Autodesk.AdvanceSteel.CADAccess.Graphics
{
    internal static class NamespaceAnchor
    {
    }
}
