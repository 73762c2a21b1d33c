// Stand-in for the steel host's custom UI wrapper namespace (a placeholder; imported).
namespace SteelCUIWrapper
{
    internal static class NamespaceAnchor
    {
    }
}
