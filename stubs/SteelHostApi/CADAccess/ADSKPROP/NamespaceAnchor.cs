// Stand-in for the steel host's managed API: the Autodesk.AdvanceSteel.CADAccess.ADSKPROP namespace (a placeholder; imported, nothing used).
namespace Autodesk.AdvanceSteel.CADAccess.ADSKPROP
{
    internal static class NamespaceAnchor
    {
    }
}
