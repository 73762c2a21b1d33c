// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.DrawingRepresentation (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.DrawingRepresentation
{
    internal static class NamespaceAnchor
    {
    }
}
