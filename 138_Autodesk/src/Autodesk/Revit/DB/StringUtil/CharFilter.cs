/*
 * Four character filter choices, implicitly numbered 0 through 3 in declared order.
 */
namespace Autodesk.Revit.DB.StringUtil
{
    internal enum CharFilter
    {
        Printable,
        Name,
        Path,
        Custom
    }
}
