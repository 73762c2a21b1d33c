// Stand-in for the steel host's managed API: the CADLink.Geometry namespace (a placeholder; imported).
namespace Autodesk.AdvanceSteel.CADLink.Geometry
{
    internal static class NamespaceAnchor
    {
    }
}
