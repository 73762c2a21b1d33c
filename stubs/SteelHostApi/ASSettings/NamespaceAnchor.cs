// Stand-in for the steel host's managed settings library: its older namespace ASSettings, which part 009 imports but uses nothing from.
namespace ASSettings
{
    internal static class NamespaceAnchor
    {
    }
}
