// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.Modelling (scaffold: replaced by the types part 017 uses).
namespace Autodesk.AdvanceSteel.Modelling
{
    internal static class NamespaceAnchor
    {
    }
}
