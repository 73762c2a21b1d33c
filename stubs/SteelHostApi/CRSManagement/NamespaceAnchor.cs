// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.CRSManagement, which part 035 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.CRSManagement
{
    internal static class NamespaceAnchor
    {
    }
}
