// Stands in for the steel host's data-object namespace ASDataObjects.Steel, which files import but use nothing from.
namespace ASDataObjects.Steel
{
    public static class NamespacePlaceholder
    {
    }
}
