// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.ModelDataInterface, which part 104 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.ModelDataInterface
{
    internal static class NamespaceAnchor
    {
    }
}
