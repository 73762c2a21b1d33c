/*
 * Immutable message records for the results of solutions and the events of task generations. The
 * solution records pass their SolutionInfo to SolutionMessage, and every task record derives from
 * TaskMessage, which tags it with the generation's TaskId.
 */
using System.Diagnostics.CodeAnalysis;

namespace GenerativeDesignServer;

/// <summary>
/// The base receives Result.Info, so building one with a null Result throws a
/// NullReferenceException.
/// </summary>
public record SolutionGraphResult(
    SolutionInfo Info,
    GraphResult Result,
    TimeSpan Time
) : SolutionGraphInfo(Info, Result.Info);

public record SolutionError(
    SolutionInfo Info,
    Exception Exception
) : SolutionMessage(Info);

public record SolutionCancelled(
    SolutionInfo Info
) : SolutionMessage(Info);

// Tasks
[SuppressMessage(
    "Design",
    "MA0048:File name must match type name",
    Justification = "message types are grouped in one file"
)]
public abstract record TaskMessage(
    GenerationInfo Info
) : OptimizerMessage(Info.TaskId);

public record TaskGenerationStarting(
    GenerationInfo Info,
    IReadOnlySet<Guid> ParentResultGuids,
    byte[] RandomState
) : TaskMessage(Info);

public record TaskGenerationFinished(
    GenerationInfo Info,
    IReadOnlyList<SolutionInfo> CompletedSolutions,
    TimeSpan Time
) : TaskMessage(Info);

public record TaskStateChanged(
    GenerationInfo Info,
    TaskStatus NewState,
    TimeSpan Time
) : TaskMessage(Info);
