// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.ModelAccess (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.ModelAccess
{
    internal static class NamespaceAnchor
    {
    }
}
