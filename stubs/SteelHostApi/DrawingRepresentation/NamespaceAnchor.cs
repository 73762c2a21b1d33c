// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.DrawingRepresentation, which part 017 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.DrawingRepresentation
{
    internal static class NamespaceAnchor
    {
    }
}
