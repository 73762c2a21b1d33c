/*
 * Defines the database entities for optimization tasks and their evaluated results, and turns a
 * stored task into the summaries returned to clients. A ResultItem holds one evaluated solution
 * with its graph inputs and outputs kept as JSON, unique per task, generation and solution number.
 * A TaskItem holds study metadata, the serialized study and progress counters.
 * ToSubmittedStudyWithResult parses the study and each result's JSON into a table of outputs
 * followed by non-constant inputs. The table covers either every result or only the hall of fame
 * of the latest generation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using GenerativeDesignServer.Util;
using TaskStatus = GenerativeDesignServer.TaskStatus;
using Microsoft.EntityFrameworkCore;
using GenerativeDesignServer.NSGA2;

namespace GenerativeDesignServer.Storage;

// https://www.entityframeworktutorial.net/efcore/
// https://www.entityframeworktutorial.net/efcore/configure-one-to-many-using-fluent-api-in-ef-core.aspx
// https://www.learnentityframeworkcore.com/migrations
// dotnet tool update --global dotnet-ef
// dotnet ef migrations add AddTaskType
// dotnet ef database update

[Index(nameof(TaskId), nameof(Generation), nameof(SolutionId), IsUnique = true)]
[Index(nameof(Guid), IsUnique = true)]
public class ResultItem
{
    public int Id { get; set; }
    public Guid Guid { get; set; }
    public int SolutionId { get; set; }
    public int Generation { get; set; }
    public ImageItem? ImageData { get; set; }
    public GeometryItem? GeometryData { get; set; }
    /// <summary>
    /// Parses the stored JSON on each call and returns false when it does not deserialize.
    /// </summary>
    public bool TryGetGraphInfo([NotNullWhen(true)] out GraphInfo? graphInfo) => Json.TryInto(GraphInfoJson, out graphInfo);
    public string GraphInfoJson { get; set; } = string.Empty;

    // Relation ships
    public int TaskId { get; set; }
    public TaskItem? Task { get; set; }
}

[Index(nameof(TaskGuid), IsUnique = true)]
public class TaskItem
{
    public int Id { get; set; } // Database Id
    public Guid TaskGuid { get; set; } // Task Guid

    public DateTimeOffset CreatedAt { get; set; } = DateTimeOffset.MinValue;
    public TaskStatus Status { get; set; }
    public string StudyName { get; set; } = string.Empty; // from study
    public string StudyTypeName { get; set; } = string.Empty; // from study
    public string Strategy { get; set; } = string.Empty; // FromFinalState or null

    public string BatchTypeJson { get; set; } = string.Empty;
    /// <summary>
    /// Running total of stored bytes, grown by UpdateSizeEstimate.
    /// </summary>
    public long SizeEstimate { get; set; }

    public List<ResultItem> Results { get; set; } = [];
    public List<GenerationItem> Generations { get; set; } = [];

    public bool HasGeometry { get; set; }
    public bool IsMultiStageOptimization { get; set; }
    public int MaxGeneration { get; set; }
    public int PopulationSize { get; set; }
    public int LastGenerationWritten { get; set; }
    public int LastGenerationCompleted { get; set; }
    public int CompletedSolutions { get; set; }
    public TaskItem UpdateSizeEstimate(int size) { SizeEstimate += size; return this; }
    /// <summary>
    /// Counts UTF-16 bytes, so a 3-character string adds 6.
    /// </summary>
    public TaskItem UpdateSizeEstimate(string s) => UpdateSizeEstimate(Encoding.Unicode.GetByteCount(s));
    public bool TryGetBatchType([NotNullWhen(true)] out BaseStudy? batchType) => Json.TryInto(BatchTypeJson, out batchType);
    private (int currentGeneration, int maxGenerations) GetCompletionState()
    {
        // Single-stage tasks report progress as completed solutions out of the population size,
        // and multi-stage ones as completed generations out of the maximum.
        return !IsMultiStageOptimization ? (CompletedSolutions, PopulationSize) : (LastGenerationCompleted, MaxGeneration);
    }
    public SubmittedStudy ToSubmittedStudy()
    {
        var (currentGeneration, maxGenerations) = GetCompletionState();
        return new()
        {
            Id = TaskGuid,
            Status = Status.ToSubmittedStatus(),
            CurrentGeneration = currentGeneration,
            MaxGeneration = maxGenerations,
            CreationDatetime = CreatedAt,
            HasGeometry = HasGeometry,
            StudyName = StudyName,
            StudyTypeName = StudyTypeName,
            StudyMethod = Strategy
        };
    }
    public SubmittedStudyWithResult? ToSubmittedStudyWithResult(bool allResults)
    {
        if (!TryGetBatchType(out var batchType))
        {
            // A study JSON that fails to parse yields null rather than a partial result.
            return null;
        }

        // constraints by output id
        var constraints = new Dictionary<Guid, Goal>();
        // Only optimize studies carry constraints; for others the dictionary stays empty, so no
        // result is filtered.
        if (batchType is OptimizeStudy o)
        {
            constraints = o.GoalsAndConstraints.ToDictionary(g => g.NodeId, g => g.ToGoal());
        }

        // Multi-stage tasks use the last completed generation once one exists, otherwise the last
        // generation written: LastGenerationCompleted 0 and LastGenerationWritten 3 picks 3.
        var gen = IsMultiStageOptimization && LastGenerationCompleted > 0 ? LastGenerationCompleted : LastGenerationWritten;
        // Membership in this set is by ResultItem reference, as the class does not override
        // equality.
        var hallOfFameResults = Generations
            .Where(g => g.Generation == gen)
            .SelectMany(g => g.HallOfFame)
            .Select(g => g.Result)
            .OrderBy(r => r.Generation)
            .ThenBy(r => r.SolutionId)
            .ToHashSet();

        // With allResults, every result is listed, ordered by generation and then solution number;
        // otherwise only the hall of fame is listed.
        IEnumerable<ResultItem> results = allResults
            ? Generations
                .SelectMany(g => g.Results)
                .Select(g => g.Result)
                .OrderBy(r => r.Generation)
                .ThenBy(r => r.SolutionId)
            : hallOfFameResults;

        // Constant inputs are listed once as name-value pairs rather than as a column in every
        // row.
        var constantNodeIds = batchType.Variables
            .Where(v => v.IsConstant)
            .Select(v => v.NodeId)
            .ToHashSet();

        var resultsSet = new ResultsSet
        {
            Goals = [],
            Solutions = [],
            Ids = [],
            Variables = [],
            IsInHallOfFame = [],
            Constants = [],
            Generations = []
        };

        var first = true;
        foreach (var result in results)
        {
            // A result whose JSON fails to parse aborts the whole call with an exception.
            if (!Json.TryInto<GraphInfo>(result.GraphInfoJson, out var graphInfo))
            {
                throw new ApplicationException($"Bad result {result.Id}: {result.GraphInfoJson}");
            }

            // Column names come only from the first result, and later rows are matched to them by
            // position.
            if (first)
            {
                foreach (var output in graphInfo.Outputs)
                {
                    resultsSet.Goals.Add(output.Name);
                }

                foreach (var input in graphInfo.Inputs)
                {
                    if (constantNodeIds.Contains(input.Id))
                    {
                        resultsSet.Constants.Add(input.Name, input.Value?.ToString());
                    }
                    else
                    {
                        resultsSet.Variables.Add(input.Name);
                    }
                }
                // The header is built even if this first result is filtered out below.
                first = false;
            }

            // Hall-of-fame rows are dropped when any constrained output is out of bounds.
            if (!allResults && graphInfo.Outputs.Any(output => constraints.TryGetValue(output.Id, out var constraint) && !constraint.InBounds(output.ToDouble())))
            {
                continue;
            }

            var inputValues = graphInfo.Inputs.Where(i => !constantNodeIds.Contains(i.Id)).Select(i => i.Value?.ToString() ?? "");
            var outputValues = graphInfo.Outputs.Select(o => o.Value?.ToString() ?? "");
            // Each row lists outputs first and then non-constant inputs, matching the header
            // order, with null values written as empty strings.
            resultsSet.Solutions.Add([.. outputValues, .. inputValues]);
            resultsSet.Ids.Add(result.Guid.ToString());
            resultsSet.Generations.Add(result.Generation);
            if (allResults)
            {
                // This flag list is filled only when all results are listed, in step with
                // Solutions.
                resultsSet.IsInHallOfFame.Add(hallOfFameResults.Contains(result));
            }
        }

        var (currentGeneration, maxGenerations) = GetCompletionState();
        return new()
        {
            Id = TaskGuid,
            Status = Status.ToSubmittedStatus(),
            CurrentGeneration = currentGeneration,
            MaxGeneration = maxGenerations,
            CreationDatetime = CreatedAt,
            HasGeometry = HasGeometry,
            StudyName = StudyName,
            StudyTypeName = StudyTypeName,
            StudyMethod = Strategy,
            Size = SizeEstimate,
            Results = resultsSet
        };
    }
}
