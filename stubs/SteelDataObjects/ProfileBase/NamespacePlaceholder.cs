// Stands in for the steel host's data-object namespace ASDataObjects.ProfileBase, which files import but use nothing from.
namespace ASDataObjects.ProfileBase
{
    public static class NamespacePlaceholder
    {
    }
}
