// Stands in for the STEP toolkit's older namespace IfcEngine, which files import but use nothing from.
namespace IfcEngine
{
    public static class NamespacePlaceholder
    {
    }
}
