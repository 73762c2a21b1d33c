// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.DocumentManagement (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.DocumentManagement
{
    internal static class NamespaceAnchor
    {
    }
}
