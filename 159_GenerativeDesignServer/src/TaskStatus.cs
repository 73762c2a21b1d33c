namespace GenerativeDesignServer;

/// <summary>A study's state as stored; DbTaskStatusHelper holds the allowed moves between them.</summary>
public enum TaskStatus
{
    Queued,
    Running,
    Pausing,
    Paused,
    Completed,
    Failed,
    Cancelled
}
