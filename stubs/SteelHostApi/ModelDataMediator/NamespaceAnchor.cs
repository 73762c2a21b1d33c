// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.ModelDataMediator, which part 017 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.ModelDataMediator
{
    internal static class NamespaceAnchor
    {
    }
}
