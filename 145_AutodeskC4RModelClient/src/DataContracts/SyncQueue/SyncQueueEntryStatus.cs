/*
 * Entry states: Waiting, InProgress and Complete, implicitly numbered 0 to 2.
 */
namespace Autodesk.C4R.Model.Client.DataContracts.SyncQueue
{
    public enum SyncQueueEntryStatus
    {
        Waiting,
        InProgress,
        Complete
    }
}
