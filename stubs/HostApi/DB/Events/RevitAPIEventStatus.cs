// Stand-in for the CAD host's data-model API: the status of a post-event, how the action behind it ended.
namespace Autodesk.Revit.DB.Events
{
    public enum RevitAPIEventStatus
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }
}
