// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.CADLink.DatabaseServices, which part 035 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.CADLink.DatabaseServices
{
    internal static class NamespaceAnchor
    {
    }
}
