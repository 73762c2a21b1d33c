// Stand-in for the steel host's managed API: the Profiles.Structural namespace (a placeholder; imported).
namespace Autodesk.AdvanceSteel.Profiles.Structural
{
    internal static class NamespaceAnchor
    {
    }
}
