// Stand-in for the steel host's CAD-link library: its root namespace, which callers import.
namespace ASCADLinkMgd
{
    internal static class NamespaceAnchor
    {
    }
}
