// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.ConnectionAPI, which part 104 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.ConnectionAPI
{
    internal static class NamespaceAnchor
    {
    }
}
