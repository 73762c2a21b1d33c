// Stand-in for the steel host's palette add-ons library: its namespace ASPaletteAddons, which part 006 imports but uses nothing from.
namespace ASPaletteAddons
{
    internal static class NamespaceAnchor
    {
    }
}
