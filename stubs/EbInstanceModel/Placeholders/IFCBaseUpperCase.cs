// Stands in for the STEP toolkit's older namespace IFCBase, which files import but use nothing from.
namespace IFCBase
{
    public static class NamespacePlaceholder
    {
    }
}
