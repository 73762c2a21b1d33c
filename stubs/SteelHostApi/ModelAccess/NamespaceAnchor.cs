// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.ModelAccess, which part 017 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.ModelAccess
{
    internal static class NamespaceAnchor
    {
    }
}
