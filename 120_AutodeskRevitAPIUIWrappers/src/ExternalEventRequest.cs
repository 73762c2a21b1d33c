/*
 * Outcomes that IExternalEvent.Raise can report for a raise request.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public enum ExternalEventRequest
    {
        Accepted,
        Pending,
        Denied,
        TimedOut,
    }
}
