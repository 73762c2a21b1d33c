// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.CADLink.Unsupported, which part 104 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.CADLink.Unsupported
{
    internal static class NamespaceAnchor
    {
    }
}
