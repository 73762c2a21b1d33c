// Stands in for the steel host's data-object namespace ASDataObjects.ModelerBase, which files import but use nothing from.
namespace ASDataObjects.ModelerBase
{
    public static class NamespacePlaceholder
    {
    }
}
