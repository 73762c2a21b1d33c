// Stand-in for the steel host's API namespace Autodesk.AdvanceSteel.ConstructionTypeLibrary, which part 035 imports but uses nothing from.
namespace Autodesk.AdvanceSteel.ConstructionTypeLibrary
{
    internal static class NamespaceAnchor
    {
    }
}
