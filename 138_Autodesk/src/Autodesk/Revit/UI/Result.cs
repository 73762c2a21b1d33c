/*
 * Outcome an external command reports: succeeded, failed or cancelled.
 */
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded,
        Failed,
        Cancelled,
    }
}
