// Stand-in for the steel host's palette add-ons library: its namespace Advance.Addin, which part 006 imports but uses nothing from.
namespace Advance.Addin
{
    internal static class NamespaceAnchor
    {
    }
}
