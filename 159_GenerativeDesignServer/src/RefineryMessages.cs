/*
 * Immutable message records that all carry a task id, covering batch queueing, resumption with
 * saved data, and optimizer output.
 */
namespace GenerativeDesignServer;

public abstract record RefineryMessage(
    Guid TaskId
);

public record EnqueuedMessage(
    Guid TaskId, 
    BaseStudy BatchType
) : RefineryMessage(TaskId);

public record ResumeMessage(
    Guid TaskId, 
    BaseStudy BatchType, 
    ResumeData Data
) : RefineryMessage(TaskId);

public record OptimizerMessage(
    Guid TaskId
) : RefineryMessage(TaskId);

/// <summary>
/// Has no separate id parameter; the base TaskId is taken from Info.TaskId, so the two always
/// match.
/// </summary>
public abstract record SolutionMessage(
    SolutionInfo Info
) : OptimizerMessage(Info.TaskId);

public record SolutionGraphInfo(
    SolutionInfo Info, 
    GraphInfo GraphInfo
) : SolutionMessage(Info);
