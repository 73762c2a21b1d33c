/*
 * Lists publish states: pending, in progress and completed.
 */
namespace Autodesk.C4R.Versioning.Client.Entities
{
    public enum ModelVersionPublishStatus
    {
        Pending,
        InProgress,
        Completed
    }
}
