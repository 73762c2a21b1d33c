// Stands in for the STEP toolkit's older namespace IfcBase, which files import but use nothing from.
namespace IfcBase
{
    public static class NamespacePlaceholder
    {
    }
}
