/*
 * Encodes the allowed life cycle of an optimization task's TaskStatus and maps it onto the
 * SubmittedStudyStatus reported for a study. CanTransitionTo picks a private predicate by the
 * target status, and that predicate checks whether the current status may move there.
 * GetNextValidStatus uses this check to keep the current status when a move is not allowed.
 * HasStopped and IsExecuting split the states into finished and active groups.
 */
namespace GenerativeDesignServer;

public static class DbTaskStatusHelper
{
    /// <summary>
    /// Both Pausing and Paused report as Paused, so the submitted status cannot tell a pause in
    /// progress from a finished one; an undefined enum value throws.
    /// </summary>
    public static SubmittedStudyStatus ToSubmittedStatus(this TaskStatus status)
        => status switch
        {
            TaskStatus.Queued => SubmittedStudyStatus.Queued,
            TaskStatus.Running => SubmittedStudyStatus.Running,
            TaskStatus.Pausing => SubmittedStudyStatus.Paused,
            TaskStatus.Paused => SubmittedStudyStatus.Paused,
            TaskStatus.Completed => SubmittedStudyStatus.Complete,
            TaskStatus.Failed => SubmittedStudyStatus.Failed,
            TaskStatus.Cancelled => SubmittedStudyStatus.Cancelled,
            _ => throw new ArgumentOutOfRangeException(nameof(status))
        };

    /// <summary>
    /// For example, Completed asked to go to Running stays Completed, because only Queued can run,
    /// while Queued asked to go to Running becomes Running.
    /// </summary>
    public static TaskStatus GetNextValidStatus(this TaskStatus current, TaskStatus next)
        => current.CanTransitionTo(next) ? next : current;

    /// <summary>
    /// Each case checks the status being left: Pausing is reachable from Queued or Running, Paused
    /// from Queued or Pausing, and Queued only from Paused.
    /// </summary>
    public static bool CanTransitionTo(this TaskStatus current, TaskStatus newStatus)
        => newStatus switch
        {
            TaskStatus.Queued => current.CanQueue(),
            TaskStatus.Running => current.CanRun(),
            TaskStatus.Pausing => current.CanStop(),
            TaskStatus.Paused => current.CanPause(),
            TaskStatus.Completed => current.CanComplete(),
            TaskStatus.Failed => current.CanFail(),
            TaskStatus.Cancelled => current.CanCancel(),
            _ => throw new ArgumentOutOfRangeException(nameof(newStatus)),
        };

    public static bool HasStopped(this TaskStatus status) =>
        status is TaskStatus.Completed or TaskStatus.Cancelled or TaskStatus.Paused or TaskStatus.Failed;

    public static bool CanRun(this TaskStatus status) =>
        status == TaskStatus.Queued;

    private static bool CanCancel(this TaskStatus status) =>
        status is TaskStatus.Queued or TaskStatus.Running or TaskStatus.Paused or TaskStatus.Pausing;

    private static bool CanFail(this TaskStatus status) =>
        status is TaskStatus.Queued or TaskStatus.Running or TaskStatus.Paused or TaskStatus.Pausing;

    private static bool CanComplete(this TaskStatus status) =>
        status == TaskStatus.Running;

    private static bool CanQueue(this TaskStatus status) =>
        status == TaskStatus.Paused;

    private static bool CanPause(this TaskStatus status) =>
        status is TaskStatus.Queued or TaskStatus.Pausing;

    private static bool CanStop(this TaskStatus status) => status is TaskStatus.Queued or TaskStatus.Running;

    /// <summary>
    /// Pausing still counts as executing here, while Paused counts as stopped in HasStopped.
    /// </summary>
    public static bool IsExecuting(this TaskStatus status) =>
        status is TaskStatus.Queued or TaskStatus.Running or TaskStatus.Pausing;
}
