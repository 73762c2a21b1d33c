// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.DotNetRoots.Distance, which part 104 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.DotNetRoots.Distance
{
    internal static class NamespaceAnchor
    {
    }
}
