// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.Geometry (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.Geometry
{
    internal static class NamespaceAnchor
    {
    }
}
