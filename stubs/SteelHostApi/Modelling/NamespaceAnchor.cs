// Stand-in for the steel host's managed API: its namespace Autodesk.AdvanceSteel.Modelling, which part 017 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.Modelling
{
    internal static class NamespaceAnchor
    {
    }
}
