/*
 * Stores generative-design tasks, their results, the generations that group those results, and the
 * image and geometry payloads, all through EF Core. A task is added as Queued. StartGeneration
 * opens a generation, AddResult files each incoming result into that generation, and
 * CompleteGeneration advances LastGenerationCompleted once a full population has arrived. For
 * multi-stage optimizations, CompleteGeneration also rebuilds the hall of fame from a Pareto
 * front. Status changes mostly go through TryUpdateStatus, which checks CanTransitionTo, while
 * pausing, resuming and cleanup write Status directly. No navigation is auto-included, so every
 * method loads the related rows it needs explicitly.
 */
using GenerativeDesignServer.Configuration;
using GenerativeDesignServer.NSGA2;
using GenerativeDesignServer.Solvers;
using GenerativeDesignServer.Util;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using TaskStatus = GenerativeDesignServer.TaskStatus;

namespace GenerativeDesignServer.Storage;

/// <summary>
/// Settings are read once, when the context is constructed.
/// </summary>
public class RefineryDbContext(
    ILogger<RefineryDbContext> logger,
    DbContextOptions<RefineryDbContext> dbContextOptions,
    IOptions<GDSettings> settings
) : DbContext(dbContextOptions)
{
    private ILogger<RefineryDbContext> _logger = logger;
    /// <summary>
    /// Each public operation opens a timing scope from this LogScope, disposed when the operation's
    /// using block ends.
    /// </summary>
    private readonly LogScope _scope = new(logger);
    private readonly bool _purgeUnusedResults = settings.Value.PurgeUnusedResults;

    public DbSet<TaskItem> Tasks { get; set; }
    public DbSet<ResultItem> Results { get; set; }
    public DbSet<GenerationItem> Generations { get; set; }
    /// <summary>
    /// Hall-of-fame, parent and result relations share this single table and are told apart by the
    /// GenerationRelationType discriminator column.
    /// </summary>
    public DbSet<GenerationResultRelation> GenerationRelations { get; set; }
    public DbSet<ImageItem> Images { get; set; }
    public DbSet<GeometryItem> Geometry { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Loading a task, result, generation, image or geometry row never pulls in its navigations
        // automatically, which keeps list and status queries small. Methods that need related data
        // call Include or Entry(...).Collection(...).Query().
        modelBuilder
            .Entity<TaskItem>()
            .Navigation(t => t.Results)
            .AutoInclude(false);
        modelBuilder
            .Entity<TaskItem>()
            .Navigation(t => t.Generations)
            .AutoInclude(false);
        modelBuilder
            .Entity<ResultItem>()
            .Navigation(r => r.Task)
            .AutoInclude(false);
        modelBuilder
            .Entity<ResultItem>()
            .Navigation(r => r.GeometryData)
            .AutoInclude(false);
        modelBuilder
            .Entity<ResultItem>()
            .Navigation(r => r.ImageData)
            .AutoInclude(false);
        modelBuilder
            .Entity<ImageItem>()
            .Navigation(h => h.Result)
            .AutoInclude(false);
        modelBuilder
            .Entity<GeometryItem>()
            .Navigation(h => h.Result)
            .AutoInclude(false);
        modelBuilder
            .Entity<GenerationItem>()
            .Navigation(h => h.Task)
            .AutoInclude(false);
        modelBuilder
            .Entity<GenerationItem>()
            .Navigation(h => h.Relations)
            .AutoInclude(false);

        // relation inheritance (first table per hierarchy)
        modelBuilder
            .Entity<GenerationResultRelation>()
            .HasDiscriminator<GenerationRelationType>("GenerationRelationType")
            .HasValue<GenerationHallOfFame>(GenerationRelationType.HallOfFame)
            .HasValue<GenerationParent>(GenerationRelationType.Parent)
            .HasValue<GenerationResult>(GenerationRelationType.Result);

        // Deleting a generation removes all of its relation rows in the database.
        modelBuilder
            .Entity<GenerationResultRelation>()
            .HasOne(r => r.Generation)
            .WithMany(a => a.Relations)
            .HasForeignKey(r => r.GenerationId)
            .OnDelete(DeleteBehavior.Cascade);

        // A result cannot be deleted while any generation relation still points at it. The check
        // runs at the end of the statement, so deleting a task, whose generations take their
        // relations with them, passes.
        modelBuilder
            .Entity<GenerationResultRelation>()
            .HasOne(r => r.Result)
            .WithMany()
            .HasForeignKey(r => r.ResultId)
            .OnDelete(DeleteBehavior.NoAction);

        // At most one relation of each kind may exist per generation and result pair. Saving a
        // second hall-of-fame row for the same result in the same generation therefore fails,
        // which is why CompleteOptimizationGeneration removes the old rows before adding new ones.
        modelBuilder
            .Entity<GenerationResultRelation>()
            .HasIndex([
                nameof(GenerationResultRelation.GenerationId),
                nameof(GenerationResultRelation.ResultId),
                nameof(GenerationResultRelation.GenerationRelationType)
            ])
            .IsUnique(true);

        base.OnModelCreating(modelBuilder);
    }

    /// <summary>
    /// Serializes the whole study to JSON so it can be rebuilt later through TryGetBatchType.
    /// Strategy records the runtime type name of the study. The size estimate adds 54 fixed bytes
    /// plus the lengths of the stored strings. The study is returned after the save, so
    /// database-generated keys are filled in.
    /// </summary>
    public async Task<SubmittedStudy> AddTask(BaseStudy data, CancellationToken cancellationToken = default)
    {
        var taskId = Guid.NewGuid();
        using var scope = _scope.Time($"Adding task {taskId}");
        var studyJson = JsonConvert.SerializeObject(data);
        var taskItem = new TaskItem
            {
                TaskGuid = taskId,
                Status = TaskStatus.Queued,
                StudyName = data.StudyName,
                StudyTypeName = data.StudyTypeName,
                BatchTypeJson = studyJson,
                IsMultiStageOptimization = data.IsMultiStageOptimization,
                MaxGeneration = data.MaxGeneration,
                CreatedAt = DateTimeOffset.Now,
                Strategy = data.GetType().Name,
                PopulationSize = data.CalculatedPopulationSize
            }
            .UpdateSizeEstimate(54)
            .UpdateSizeEstimate(data.StudyName)
            .UpdateSizeEstimate(data.StudyTypeName)
            .UpdateSizeEstimate(studyJson);
        var added = await Tasks.AddAsync(taskItem, cancellationToken);
        await SaveChangesAsync(cancellationToken);
        return added.Entity.ToSubmittedStudy();
    }

    /// <summary>
    /// Returns null when no task has this GUID. Returns false when the task is still active and may
    /// not move to Cancelled. Otherwise returns whether the delete removed any row.
    /// </summary>
    public async Task<bool?> DeleteTask(Guid taskId, CancellationToken cancellationToken = default)
    {
        using var scope = _scope.Time($"Delete task {taskId}");
        var item = await Tasks.FirstOrDefaultAsync(t => t.TaskGuid == taskId, cancellationToken);
        if (item == null) return null;
        if (!item.Status.HasStopped())
        {
            if (!item.Status.CanTransitionTo(TaskStatus.Cancelled))
                return false;

            // The task is cancelled and saved before the delete, so an active task passes through
            // the normal status rules first.
            await TryUpdateStatus(item, TaskStatus.Cancelled, cancellationToken: cancellationToken);
        }

        // ExecuteDeleteAsync sends the delete straight to the database without going through the
        // change tracker, so dependent rows go by the database's delete rules.
        var rows = await Tasks
            .Where(t => t.TaskGuid == taskId)
            .ExecuteDeleteAsync(cancellationToken);
        return rows > 0;
    }

    public Task<TaskItem?> TryGetTask(Guid taskId, CancellationToken cancellationToken = default)
    {
        using var _ = _scope.Time($"Get task {taskId}");
        return Tasks.FirstOrDefaultAsync(t => t.TaskGuid == taskId, cancellationToken);
    }

    /// <summary>
    /// When all is true, loads every generation with its relations and results. Otherwise it loads
    /// only one generation. For a multi-stage task with LastGenerationCompleted 3 and
    /// LastGenerationWritten 4 that is generation 3; for a single-stage task it is generation 4.
    /// The loaded rows attach to the tracked task, filling task.Generations.
    /// </summary>
    public async Task<TaskItem?> TryGetTaskWithAllResults(
        Guid taskId,
        bool? all,
        CancellationToken cancellationToken = default)
    {
        using var scope = _scope.Time($"Get task and all task results {taskId}");
        var task = await Tasks
            .FirstOrDefaultAsync(t => t.TaskGuid == taskId, cancellationToken);
        if (task != null)
        {
            // A multi-stage task that has not completed any generation (LastGenerationCompleted 0)
            // falls back to the last written generation.
            var generation = task.IsMultiStageOptimization && task.LastGenerationCompleted > 0
                ? task.LastGenerationCompleted
                : task.LastGenerationWritten;
            var generationQuery = Entry(task)
                .Collection(t => t.Generations)
                .Query();
            if (all != true)
                generationQuery = generationQuery.Where(g => g.Generation == generation);

            await generationQuery
                .Include(g => g.Relations)
                .ThenInclude(r => r.Result)
                .LoadAsync(cancellationToken);
        }

        return task;
    }

    /// <summary>
    /// Returns false without saving when fromStatus is given and does not match, when the task
    /// already has toStatus, or when the transition is not allowed. The last case is also logged as
    /// a warning. The task must be tracked by this context.
    /// </summary>
    public async Task<bool> TryUpdateStatus(
        TaskItem task,
        TaskStatus toStatus,
        TaskStatus? fromStatus = null,
        CancellationToken cancellationToken = default)
    {
        if (fromStatus.HasValue && task.Status != fromStatus.Value) return false;
        if (toStatus == task.Status) return false;

        if (!task.Status.CanTransitionTo(toStatus))
        {
            _logger.LogWarning(
                "task {taskId} can't change from {oldStatus} to {newStatus}",
                task.TaskGuid, task.Status, toStatus
            );
            return false;
        }

        task.Status = toStatus;
        // A save that writes no rows means the status change was never seen by the change tracker,
        // so the method throws rather than report success.
        if (await SaveChangesAsync(cancellationToken) == 0)
            throw new Exception("The task item must be tracked by EF Core");
        return true;
    }

    /// <summary>
    /// Returns null when the task is missing; otherwise returns TryUpdateStatus's answer with no
    /// expected prior status.
    /// </summary>
    public async Task<bool?> TrySetStatus(
        Guid taskId,
        TaskStatus newStatus,
        CancellationToken cancellationToken = default)
    {
        var task = await Tasks.FirstOrDefaultAsync(t => t.TaskGuid == taskId, cancellationToken);
        if (task is null) return null;

        return await TryUpdateStatus(task, newStatus, cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Logs an error and returns null when the task is unknown. Throws when StartGeneration has not
    /// yet created the generation this result belongs to. It records this generation as
    /// LastGenerationWritten and links the result to it as a GenerationResult. It also bumps
    /// CompletedSolutions and the size estimate, all in one save.
    /// </summary>
    public async Task<ResultItem> AddResult(
        SolutionGraphResult resultMessage,
        CancellationToken cancellationToken = default
    )
    {
        var info = resultMessage.Info;
        using var scope = _scope.Time($"Add result {info}");
        var task = await TryGetTask(info.TaskId, cancellationToken);
        if (task == null)
        {
            _logger.LogError("task {taskId} is not in the db, but received a result", info.TaskId);
            return null!;
        }

        var generation = await Generations.FirstOrDefaultAsync(
            g => g.TaskId == task.Id && g.Generation == info.Generation,
            cancellationToken);
        if (generation == null)
            throw new Exception($"Generation {info.Generation} has not been started");
        task.LastGenerationWritten = generation.Generation;

        var dto = resultMessage.Result;
        // A missing image string may give a null image; the size estimate below handles that case.
        var image = ImageItem.FromBase64String(dto.Image);

        var graphInfoJson = JsonConvert.SerializeObject(dto.Info);
        var geometryJson = JsonConvert.SerializeObject(dto.Geometry);
        // HasGeometry is set only when the result carries at least one geometry entry. A geometry
        // row holding the serialized JSON is still created either way.
        var hasGeometry = dto.Geometry?.Count > 0 && geometryJson.Length > 0;
        var resultItem = new ResultItem
        {
            Guid = info.ResultGuid,
            SolutionId = info.SolutionId,
            Generation = generation.Generation,
            TaskId = task.Id,
            GraphInfoJson = graphInfoJson,
            GeometryData = new() { Data = geometryJson },
            ImageData = image
        };
        generation.Relations.Add(new GenerationResult { Result = resultItem });

        // The fixed 24 and 8 bytes stand for per-row overhead alongside the JSON lengths, and an
        // image adds its byte length plus 8.
        task
            .UpdateSizeEstimate(24)
            .UpdateSizeEstimate(graphInfoJson)
            .UpdateSizeEstimate(8)
            .UpdateSizeEstimate(geometryJson)
            .UpdateSizeEstimate(image != null ? image.Data.Length + 8 : 0);
        task.CompletedSolutions += 1;
        // Once any result of the task has geometry, HasGeometry stays true.
        task.HasGeometry |= hasGeometry;
        // Single-stage runs put every result straight into the hall of fame. Multi-stage runs
        // choose theirs in CompleteOptimizationGeneration.
        if (!task.IsMultiStageOptimization)
            generation.Relations.Add(new GenerationHallOfFame { Result = resultItem });

        // maybe add this result to the tasks completed list
        // to simplify future queries
        task.Results.Add(resultItem);
        await SaveChangesAsync(cancellationToken);

        return resultItem;
    }

    /// <summary>
    /// Returns null when no result has this GUID and an empty array when the result has no image
    /// row.
    /// </summary>
    public async Task<byte[]?> TryGetImageBytes(
        Guid resultId,
        CancellationToken cancellationToken = default)
    {
        using var scope = _scope.Time("Get image");
        var result = await Results
            .Include(r => r.ImageData)
            .FirstOrDefaultAsync(r => r.Guid == resultId, cancellationToken);
        if (result == null) return null;
        if (result.ImageData == null) return [];
        return result.ImageData.Data;
    }

    /// <summary>
    /// Returns null when the result or its geometry row is missing. Otherwise it returns whatever
    /// list TryGetGeometryList writes out.
    /// </summary>
    public async Task<List<GeometryData>?> TryGetGeometry(
        Guid resultId,
        CancellationToken cancellationToken = default)
    {
        using var scope = _scope.Time("Get geometry");
        var result = await Results
            .Include(r => r.GeometryData)
            .FirstOrDefaultAsync(r => r.Guid == resultId, cancellationToken);
        List<GeometryData>? geometry = null;
        result?.GeometryData?.TryGetGeometryList(out geometry);
        return geometry;
    }

    /// <summary>
    /// Turns each result into a Solution whose objectives are the graph outputs mapped to the
    /// study's goals, then keeps the Pareto-optimal front and maps it back by solution id. Results
    /// whose graph info cannot be parsed are skipped. As an iterator, this only runs when the
    /// caller enumerates it.
    /// </summary>
    private static IEnumerable<ResultItem> GetParetoOptimalResults(
        OptimizeStudy batchType,
        IEnumerable<ResultItem> results
    )
    {
        var goalMapper = new GoalToOutputMapper(batchType.GoalsAndConstraints);
        // All candidates share one generation-0 placeholder with no parents, since only their
        // objective values matter for the front.
        var population = new SolveGeneration(0);
        var solutions = new List<Solution>();
        var solutionToResult = new Dictionary<Guid, ResultItem>();
        foreach (var result in results)
        {
            if (!result.TryGetGraphInfo(out var graphInfo)) continue;
            var solution = new Solution(new(population, []), goalMapper.OutputsByGoal(graphInfo));
            solutions.Add(solution);
            solutionToResult[solution.Id] = result;
        }

        var pop = new Population(solutions);
        var paretoFront = pop.GetParetoOptimalFront(goalMapper.Goals);
        // A null front is treated as empty, so no results are yielded.
        paretoFront ??= [];

        foreach (var solution in paretoFront)
            yield return solutionToResult[solution.Id];
    }

    /// <summary>
    /// Opens the generation that follows LastGenerationCompleted, linking it to the parent results
    /// named in the message. The task is assumed to exist. If any generation above
    /// LastGenerationCompleted already exists, the call does nothing. For example, with
    /// LastGenerationCompleted 2 and generation 3 already present it returns; otherwise it adds
    /// generation 3.
    /// </summary>
    public async Task StartGeneration(
        TaskGenerationStarting generationStarting,
        CancellationToken cancellationToken = default
    )
    {
        var taskId = generationStarting.Info.TaskId;
        using var scope = _scope.Time($"Starting task {taskId} generation {generationStarting.Info.Generation}");
        var task = await Tasks.FirstOrDefaultAsync(t => t.TaskGuid == taskId, cancellationToken);
        var generationExists = await Generations.FirstOrDefaultAsync(
            g => g.TaskId == task!.Id && g.Generation > task!.LastGenerationCompleted,
            cancellationToken);
        if (generationExists != null) return;

        // Parent GUIDs that match no stored result are dropped without notice.
        var parentResults = await Results
            .Where(r => generationStarting.ParentResultGuids.Contains(r.Guid))
            .Select(r => new GenerationParent { ResultId = r.Id })
            .Cast<GenerationResultRelation>()
            .ToListAsync(cancellationToken);

        // The new generation number is derived from LastGenerationCompleted, not from the number
        // in the message.
        task!.Generations.Add(new()
        {
            Generation = task.LastGenerationCompleted + 1,
            InitialRandomState = generationStarting.RandomState,
            Relations = parentResults
        });
        await SaveChangesAsync(cancellationToken);
    }

    /// <summary>
    /// Does nothing when no solutions are reported, when the task was deleted, or when nothing has
    /// been written since the last completed generation.
    /// </summary>
    public async Task CompleteGeneration(
        TaskGenerationFinished generationFinished,
        CancellationToken cancellationToken = default
    )
    {
        var taskId = generationFinished.Info.TaskId;
        using var scope = _scope.Time($"Completing task {taskId} generation {generationFinished.Info.Generation}");
        if (generationFinished.CompletedSolutions.Count == 0)
            return;

        var task = await Tasks.FirstOrDefaultAsync(t => t.TaskGuid == taskId, cancellationToken);
        if (task is null)
        {
            _logger.LogInformation("Task {taskId} was deleted before completing generation", taskId);
            return;
        }
        if (task.LastGenerationWritten == task.LastGenerationCompleted) return;

        // add results from last generation to the Hall of Fame
        if (task.IsMultiStageOptimization)
            await CompleteOptimizationGeneration(task, generationFinished, cancellationToken);
        _logger.LogDebug(
            "Task {id} pop size: {size} completed: {finished}",
            task.Id, task.PopulationSize, generationFinished.CompletedSolutions.Count
        );
        // The generation counts as complete only when every member of the population arrived. With
        // a population of 20 and 18 completed, LastGenerationCompleted stays put, so
        // StartGeneration keeps finding this generation and will not open another.
        var generationCompleted = generationFinished.CompletedSolutions.Count == task.PopulationSize;
        if (generationCompleted)
        {
            task.LastGenerationCompleted = task.LastGenerationWritten;
            scope.Log($"Completed task {taskId} generation {generationFinished.Info.Generation}");
        }

        await SaveChangesAsync(cancellationToken);
    }

    /// <summary>
    /// Recomputes the hall of fame of the generation being finished. Its candidates are all results
    /// related to this generation and to the last completed one, including the previous hall of
    /// fame, so good solutions carry forward. Duplicates are removed by result GUID.
    /// </summary>
    private async Task CompleteOptimizationGeneration(
        TaskItem task,
        TaskGenerationFinished generationFinished,
        CancellationToken cancellationToken)
    {
        task.TryGetBatchType(out BaseStudy batchType);
        // Throws unless the stored study is an OptimizeStudy.
        var obt = batchType as OptimizeStudy ?? throw new Exception("unreachable");
        // Generations at or above LastGenerationCompleted are the last completed one and the one
        // being finished. When nothing has completed yet (0), only the current generation usually
        // matches, which gives the single-element case below.
        var generations = await Entry(task)
            .Collection(t => t.Generations)
            .Query()
            .Where(g => g.Generation >= task.LastGenerationCompleted)
            .OrderBy(g => g.Generation)
            .Include(g => g.Relations)
                .ThenInclude(r => r.Result)
            .ToListAsync(cancellationToken);
        var (prevGeneration, generation) = generations switch
        {
            [var a] => (null, a),
            [var a, var b] => (a, b),
            _ => throw new Exception($"Expected 1 or 2 generations, got {generations.Count}")
        };
        var results = generation.Relations
            .Concat(prevGeneration?.Relations ?? [])
            .Select(r => r.Result)
            .DistinctBy(r => r.Guid);

        // remove previous hall-of-fame results
        var prevHallOfFame = generation.HallOfFame
            .Select(hof => hof.Result.Guid)
            .ToHashSet();
        // The existing hall-of-fame rows of this generation are removed first, so re-adding a
        // result does not break the unique relation index.
        generation.Relations.RemoveAll(r => r is GenerationHallOfFame h
                                            && prevHallOfFame.Contains(h.Result.Guid));

        foreach (var result in GetParetoOptimalResults(obt, results))
        {
            var hallOfFame = new GenerationHallOfFame { Result = result };
            generation.Relations.Add(hallOfFame);
        }
    }

    public async Task<SubmittedStudy?> SetTaskPausing(
        Guid taskId,
        Func<bool> pauseExecution,
        CancellationToken cancellationToken = default
    )
    {
        using var _ = _scope.Time($"Pausing task {taskId}");
        var task = await Tasks.FirstOrDefaultAsync(t => t.TaskGuid == taskId, cancellationToken);
        if (task == null) return null;

        // Running becomes Pausing before the executor is told to pause, so the executor's own
        // Paused always finds Pausing stored; with nothing executing it is paused at once.
        var running = task.Status == TaskStatus.Running;
        if (running)
        {
            task.Status = TaskStatus.Pausing;
            await SaveChangesAsync(cancellationToken);
        }
        var executing = pauseExecution();
        if (running && !executing)
        {
            task.Status = TaskStatus.Paused;
            await SaveChangesAsync(cancellationToken);
        }
        if (running)
        {
            return task.ToSubmittedStudy();
        }

        _logger.LogDebug(
            "task {taskId} can't change from {oldStatus} to {newStatus}",
            taskId, task.Status, TaskStatus.Pausing
        );
        return null;
    }

    /// <summary>
    /// Returns null for an unknown task. Returns NotResumable when the task is not Paused, when
    /// both generation counters equal MaxGeneration, or when the stored study cannot be parsed, and
    /// marks the task Failed in that last case. Otherwise it queues the task again with the data
    /// needed to restart.
    /// </summary>
    internal async Task<MaybeResumable?> TryResumeTask(
        Guid taskId,
        CancellationToken cancellationToken = default
    )
    {
        using var _ = _scope.Time($"Resume task {taskId}");
        var task = await TryGetTask(taskId);
        if (task == null) return null;

        if (task.Status != TaskStatus.Paused)
            return new NotResumable(task.ToSubmittedStudy(), "Task is not paused");

        if (task.LastGenerationCompleted == task.LastGenerationWritten &&
            task.LastGenerationCompleted == task.MaxGeneration)
            return new NotResumable(task.ToSubmittedStudy(), "Task has completed");

        if (!task.TryGetBatchType(out BaseStudy batchType))
        {
            task.Status = TaskStatus.Failed;
            await SaveChangesAsync(cancellationToken);
            return new NotResumable(task.ToSubmittedStudy(), "Batch type is invalid");
        }

        // Resumption restarts from the last written generation, with its results and parents
        // loaded.
        var generation = await Generations
            .Include(g => g.Relations)
            .ThenInclude(r => r.Result)
            .FirstOrDefaultAsync(g =>
                    g.TaskId == task.Id &&
                    g.Generation == task.LastGenerationWritten,
                cancellationToken);
        var data = default(ResumeData?);
        // With no generation written yet, the resume data stays null and the study starts from
        // scratch.
        if (generation != null)
        {
            // Both this generation's results and its parents are passed on, so the restarted run
            // sees the full state of the generation. Results whose graph info cannot be parsed are
            // skipped.
            var results = generation.Results.Cast<GenerationResultRelation>()
                .Concat(generation.ParentResults)
                .Select(r => r.Result);
            var infos = new List<SolutionGraphInfo>();
            foreach (var result in results)
            {
                if (!result.TryGetGraphInfo(out var info)) continue;
                var solutionInfo = new SolutionInfo(
                    taskId,
                    task.PopulationSize,
                    result.Generation,
                    result.SolutionId
                );
                infos.Add(new(solutionInfo, info));
            }

            data = new(generation.Generation, infos, generation.InitialRandomState);
        }

        task.Status = TaskStatus.Queued;
        await SaveChangesAsync(cancellationToken);
        return new Resumable(task.ToSubmittedStudy(), batchType, data);
    }

    /// <summary>
    /// Tasks whose stored study cannot be parsed are deleted. Tasks still marked as executing are
    /// set to Paused, because no executor is attached to them in this process state.
    /// </summary>
    public async Task RunCleanup(CancellationToken cancellationToken)
    {
        List<int> toDelete = [];

        // pause running tasks and find invalid tasks
        foreach (var task in Tasks)
        {
            if (!task.TryGetBatchType(out BaseStudy _))
                toDelete.Add(task.Id);
            else if (task.Status.IsExecuting())
                task.Status = TaskStatus.Paused;
        }

        // delete invalid tasks
        await Tasks.Where(t => toDelete.Contains(t.Id))
            .ExecuteDeleteAsync(cancellationToken);

        await SaveChangesAsync(cancellationToken);
    }
}
