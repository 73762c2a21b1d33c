// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.ModelDataMediator (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.ModelDataMediator
{
    internal static class NamespaceAnchor
    {
    }
}
