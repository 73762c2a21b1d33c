// Stand-in for the steel host's managed API: the Profiles.SteelDwgServices namespace (a placeholder; imported).
namespace Autodesk.AdvanceSteel.Profiles.SteelDwgServices
{
    internal static class NamespaceAnchor
    {
    }
}
