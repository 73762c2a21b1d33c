// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.CADLink.UserSystem, which part 104 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.CADLink.UserSystem
{
    internal static class NamespaceAnchor
    {
    }
}
