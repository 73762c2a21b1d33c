// Stand-in for the steel host's managed API: the Autodesk.AdvanceSteel.CADAccess.ADSK namespace (a placeholder; imported, nothing used).
namespace Autodesk.AdvanceSteel.CADAccess.ADSK
{
    internal static class NamespaceAnchor
    {
    }
}
