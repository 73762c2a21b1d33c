/*
 * A command outcome, converted to Revit's Result by the ToRevit extension.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public enum Result
    {
        Failed,
        Succeeded,
        Cancelled,
    }
}
