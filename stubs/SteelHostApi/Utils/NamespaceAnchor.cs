// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.Utils, which part 104 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.Utils
{
    internal static class NamespaceAnchor
    {
    }
}
