// Stand-in for the CAD host's data-model API: ResourceVersionStatus.
namespace Autodesk.Revit.DB
{
    public enum ResourceVersionStatus
    {
        Current,
        OutOfDate,
        Conflict
    }
}
