// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.Graphics, which part 035 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.Graphics
{
    internal static class NamespaceAnchor
    {
    }
}
