/*
 * Runs as a hosted background service between request handlers, a database context and a solution
 * runner. Public methods first record studies in the database, then post start or resume messages
 * to an internal channel. One loop reads that channel and launches runs on the runner. A second
 * loop reads the runner's own channel and writes state changes, generation boundaries and solution
 * results back to the database. Every database access goes through GetDbContextAsync, which runs
 * migration and cleanup once before handing out the first context, and a third loop stops the
 * application after a configured idle period with no running tasks.
 */
using GenerativeDesignServer.Configuration;
using GenerativeDesignServer.Storage;
using GenerativeDesignServer.Util;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Text;
using System.Threading.Channels;

namespace GenerativeDesignServer;

public class RefineryState : BackgroundService
{
    private readonly IHostApplicationLifetime _applicationLifetime;
    private readonly IServiceProvider _services;
    private readonly SolutionRunner _taskRunner;
    private readonly ILogger<RefineryState> _logger;

    /// <summary>
    /// Carries start and resume requests from the public methods to HandleProcessQueue; it is
    /// unbounded, so writers never wait for the reader.
    /// </summary>
    private readonly Channel<RefineryMessage> _messageQueue;
    private readonly LogScope _scope;
    private readonly GDSettings _settings;
    /// <summary>
    /// Used as a 0/1 flag with Volatile access, so the lock-free check in GetDbContextAsync sees
    /// the value stored under the lock.
    /// </summary>
    private long _dbInitialized;
    private readonly SemaphoreSlim _dbInitLock = new(1, 1);
    /// <summary>
    /// Unix time in milliseconds of the last Poll call; CheckPollState subtracts it from the clock
    /// to measure idle time.
    /// </summary>
    private long _polled;

    public RefineryState(
        IHostApplicationLifetime applicationLifetime,
        IServiceProvider services,
        SolutionRunner taskRunner,
        ILogger<RefineryState> logger,
        IOptions<GDSettings> settings)
    {
        _applicationLifetime = applicationLifetime;
        _services = services;
        _taskRunner = taskRunner;
        _logger = logger;
        // SingleReader matches the one loop in HandleProcessQueue that reads the channel;
        // SingleWriter is false because EnqueueTask and ResumeTask can write from concurrent
        // requests.
        _messageQueue = Channel.CreateUnbounded<RefineryMessage>(new()
        {
            SingleReader = true,
            SingleWriter = false,
        });
        _scope = new(_logger);
        _settings = settings.Value;
    }

    // poll

    public void Poll()
    {
        // With idling disabled the timestamp is never read, so nothing is stored.
        if (_settings.IdlingTimeout == 0)
        {
            return;
        }
        // Pairs with the Volatile.Read in CheckPollState, which runs on a different loop.
        Volatile.Write(ref _polled, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        _logger.LogTrace("Polled {timestamp}", _polled);
    }

    /// <summary>
    /// Returns an undisposed scope that the caller owns and must dispose; every caller in this
    /// class does so with using.
    /// </summary>
    private async Task<IScopedService<RefineryDbContext>> GetDbContextAsync()
    {
        Poll();

        var scopedDb = await _services.GetScopedAsync<RefineryDbContext>();
        try
        {
            // initialize DB - only once
            if (Volatile.Read(ref _dbInitialized) == 0)
            {
                await _dbInitLock.WaitAsync();
                try
                {
                    if (Volatile.Read(ref _dbInitialized) == 0)
                    {
                        using (_scope.Time("DB migration and cleanup"))
                        {
                            RefineryDbContext db = scopedDb.Value;
                            await db.Database.MigrateAsync();
                            // Cleanup gets the application stopping token, so a host shutdown can
                            // cancel it during the first access.
                            await db.RunCleanup(_applicationLifetime.ApplicationStopping);
                        }
                        // The flag is set only after both steps succeed; if either throws, it
                        // stays 0 and the next caller repeats the whole initialization.
                        Volatile.Write(ref _dbInitialized, 1);
                    }
                }
                finally
                {
                    _dbInitLock.Release();
                }
            }
        }
        catch
        {
            // On failure the scope never reaches a caller, so it is disposed here before the
            // exception is rethrown.
            scopedDb.Dispose();
            throw;
        }

        return scopedDb;
    }

    public async Task<T> UseDbContext<T>(Func<RefineryDbContext, Task<T>> useCtx)
    {
        // The outer timer is disposed after the scope, so the logged time includes disposing the
        // context.
        using var _ = _scope.Time("Use DB context", "DB context exited");
        using var scopedDb = await GetDbContextAsync();
        // The scope lives until useCtx's task completes, so the callback must finish all its work
        // with the context before that task ends.
        return await useCtx(scopedDb.Value);
    }

    public async Task UseDbContext(Func<RefineryDbContext, Task> useCtx)
    {
        using var _ = _scope.Time("Use DB context", "DB context exited");
        using var scopedDb = await GetDbContextAsync();
        await useCtx(scopedDb.Value);
    }

    internal async Task<ActionResult<ICollection<SubmittedStudy>>> GetStudies()
    {
        using var _1 = _scope.Time("Get studies");
        // Each stored task is projected with ToSubmittedStudy in the query and loaded into one
        // list.
        return new ActionResult<ICollection<SubmittedStudy>>(await UseDbContext(db => db.Tasks.Select(t => t.ToSubmittedStudy()).ToListAsync()));
    }

    public async Task<SubmittedStudy> EnqueueTask(BaseStudy data)
    {
        Poll();

        using var _0 = _scope.Time("Enqueue task");

        ArgumentNullException.ThrowIfNull(data);

        _logger.LogDebug("enqueue requested for batch task of type {type}", data.GetType());

        // Settings are applied before persisting, so the stored study already carries them.
        data.InitializeSettings(_settings);

        // add to db
        var submitted = await UseDbContext(db => db.AddTask(data));
        // The database assigns the id, and the queued message uses it, so the record exists before
        // HandleProcessQueue can start the run.
        var taskId = submitted.Id;

        // enqueue
        await _messageQueue.Writer.WriteAsync(new EnqueuedMessage(taskId, data));

        return submitted;
    }

    /// <summary>
    /// Stops the runner first, then records Cancelled, then deletes the record; the caller gets
    /// DeleteTask's result unchanged.
    /// </summary>
    public async Task<bool?> DeleteTask(Guid taskId)
    {
        using var _0 = _scope.Time($"Delete task {taskId}");

        // stop and remove from executor
        _taskRunner.StopBatchTask(taskId);

        // add cancelation to db
        await UseDbContext(db => db.TrySetStatus(taskId, TaskStatus.Cancelled));

        // remove completely from db
        return await UseDbContext(db => db.DeleteTask(taskId));
    }

    /// <summary>
    /// Called from HandleProcessQueue without being awaited, so a fault here shows up only through
    /// that loop's continuation log.
    /// </summary>
    private async Task StartOptimization(Guid taskId, BaseStudy batchType, ResumeData? resumeData)
    {
        using var _0 = _scope.Time($"Start task {taskId}. Resuming = {resumeData != null}");
        await _taskRunner.RunBatchTaskAsync(new(taskId, batchType, resumeData));
    }

    public async Task<SubmittedStudy?> PauseTask(Guid taskId)
    {
        using var _0 = _scope.Time($"Pause task {taskId}");

        // set pausing in db, then pause the executor; it reports whether the task was actually
        // running, which decides the stored pausing state.
        return await UseDbContext(db => db.SetTaskPausing(taskId, () => _taskRunner.PauseBatchTask(taskId)));
    }

    public async Task<SubmittedStudy?> ResumeTask(Guid taskId)
    {
        using var _0 = _scope.Time($"Resume task {taskId}");

        // check if exists and can be resumed, and start resuming action if it can be resumed
        switch (await UseDbContext(db => db.TryResumeTask(taskId)))
        {
            // A task that exists but cannot be resumed is still returned, so the caller sees its
            // current state while the reason is logged.
            case NotResumable task:
                _logger.LogError("task {id} can't be resumed: {reason}", taskId, task.Reason);
                return task.Task;
            // Only this branch queues work; the runner resumes from BatchType and Data once
            // HandleProcessQueue reads the message.
            case Resumable task:
                // queue it to be actually resumed
                await _messageQueue.Writer.WriteAsync(new ResumeMessage(taskId, task.BatchType, task.Data));
                return task.Task;
            // Any other result, null included, is treated as a missing task.
            default:
                _logger.LogError("task {id} does not exist and can't be resumed", taskId);
                return null;
        }
    }

    private async Task HandleOptimizationStateChanged(Guid taskId, TaskStateChanged message)
    {
        using var _0 = _scope.Time($"State changed for task {taskId}");
        using var scopedDb = await GetDbContextAsync();

        var result = await scopedDb.Value.TrySetStatus(taskId, message.NewState);
        // A null result is logged as a missing task and false as a refused change; either way the
        // state-specific log below is skipped.
        if (result == null)
        {
            _logger.LogError("task {id} does not exist", taskId);
            return;
        }
        if (result == false)
        {
            _logger.LogWarning("task {id} could not have its status changed to {state}", taskId, message.NewState);
            return;
        }

        // Reached only after the status was stored; the switch only picks the log line, and ending
        // states include message.Time.
        switch (message.NewState)
        {
            case TaskStatus.Running:
                _logger.LogInformation("task {id} started", taskId);
                break;
            case TaskStatus.Cancelled:
                _logger.LogInformation("task {id} was cancelled with runtime of {timeSpan}", taskId, message.Time);
                break;
            case TaskStatus.Failed:
                _logger.LogInformation("task {id} failed in {timeSpan}", taskId, message.Time);
                break;
            case TaskStatus.Completed:
                _logger.LogInformation("task {id} completed successfully in {timeSpan}", taskId, message.Time);
                break;
            case TaskStatus.Paused:
                _logger.LogInformation("task {id} paused", taskId);
                break;
            default:
                _logger.LogError("task {id} changed to an unexpected state: {state}", taskId, message.NewState);
                break;
        }
    }

    private async Task HandleTaskMessage(TaskMessage message)
    {
        var taskId = message.TaskId;
        // Read once here; only the generation branches use it.
        var info = message.Info; // will only be used by some messages
        switch (message)
        {
            case TaskStateChanged stateChanged:
                await HandleOptimizationStateChanged(taskId, stateChanged);
                break;

            case TaskGenerationFinished tgf:
                _logger.LogDebug("task {id} generation {generationId} finished", taskId, info.Generation);
                // Each branch opens its own scope and disposes it before break, so no context is
                // held between messages.
                using (var scopedDb = await GetDbContextAsync())
                {
                    await scopedDb.Value.CompleteGeneration(tgf);
                }
                break;

            case TaskGenerationStarting tgs:
                _logger.LogDebug("task {id} generation {generationId} starting", taskId, info.Generation);
                using (var scopedDb = await GetDbContextAsync())
                {
                    await scopedDb.Value.StartGeneration(tgs);
                }
                break;

            default:
                _logger.LogError("task {id} unhandled message type {type}", taskId, message.GetType());
                // The throw faults this handler's task; HandleTaskMessageQueue logs that through
                // its continuation and keeps reading.
                throw new ArgumentOutOfRangeException(nameof(message));
        }
    }

    private async Task HandleSolutionMessage(SolutionMessage message)
    {
        var taskId = message.TaskId;
        var info = message.Info;

        switch (message)
        {
            case SolutionError err:
                _logger.LogError("task {id} failed in generation {generation} solution {solutionId} reason: {err}", taskId, info.Generation, info.SolutionId, err.Exception);
                break;

            case SolutionCancelled:
                _logger.LogError("task {id} cancelled during generation {generation} solution {solutionId}", taskId, info.Generation, info.SolutionId);
                break;

            case SolutionGraphResult sgr:
                _logger.LogDebug("task {id} finished subtask {solution} in generation {generation}", taskId, info.SolutionId, info.Generation);

                // add result to db
                using (var scopedDb = await GetDbContextAsync())
                {
                    await scopedDb.Value.AddResult(sgr);
                }

                StringBuilder msgBuilder = new();
                msgBuilder.AppendLine($"Task: {sgr.TaskId} [Gen: {info.Generation} Solution: {info.SolutionId} / {info.PopulationSize}]");
                // Result is asserted non-null for a graph result; inputs and then outputs are
                // printed one per line as name: value.
                foreach (Node o in sgr.Result!.Info.Inputs)
                {
                    msgBuilder.AppendLine($"|  {o.Name}: {o.Value}");
                }
                msgBuilder.AppendLine($"| Outputs:");
                foreach (Node o in sgr.Result.Info.Outputs)
                {
                    msgBuilder.AppendLine($"|  {o.Name}: {o.Value}");
                }
                // The issues section appears only when enabled, and then lists each issue or
                // reports that there were none.
                if (_settings.Dynamo.IncludeGraphIssues)
                {
                    var issues = sgr.Result.Info.Issues;
                    if (issues is not null && issues.Count > 0)
                    {
                        msgBuilder.AppendLine($"| Issues:");
                        foreach (NodeIssue issue in issues)
                        {
                            msgBuilder.AppendLine($"|  {issue.NodeId}:{issue.NodeName}: {issue.Message}");
                        }
                    }
                    else
                    {
                        msgBuilder.AppendLine($"| Graph had no issues");
                    }
                }

                // The whole summary goes out as one log entry, so its lines stay together.
                _logger.LogInformation("{taskStatus}", msgBuilder.ToString());
                break;

            default:
                _logger.LogError("task {id} unhandled message type {type}", taskId, message.GetType());
                throw new ArgumentOutOfRangeException(nameof(message));
        }
    }

    private async Task HandleProcessQueue(CancellationToken cancellationToken)
    {
        // ReadAllAsync ends when the stopping token fires, which ends this loop.
        await foreach (var message in _messageQueue.Reader.ReadAllAsync(cancellationToken))
        {
            Poll();
            var taskId = message.TaskId;

            _logger.LogDebug("processing message from task {id} of type {type}", taskId, message.GetType());

            Task handler;
            switch (message)
            {
                case EnqueuedMessage m:
                    handler = StartOptimization(taskId, m.BatchType, null);
                    break;
                case ResumeMessage m:
                    handler = StartOptimization(taskId, m.BatchType, m.Data);
                    break;
                default:
                    _logger.LogError("unhandled message type from task {id} of type {type}", taskId, message.GetType());
                    continue;
            }
            // The handler is not awaited, so a slow start does not delay the next message;
            // OnlyOnFaulted makes the continuation run only to log a failure.
            handler
            .ContinueWith(t => _logger.LogError("unhandled error when handling task {id} of type {type}:\n{exc}", taskId, message.GetType(), t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    private async Task HandleTaskMessageQueue(CancellationToken cancellationToken)
    {
        // Messages are dispatched in arrival order, but handlers are not awaited, so database
        // updates for consecutive messages may overlap.
        await foreach (var message in _taskRunner.Messages.ReadAllAsync(cancellationToken))
        {
            Poll();
            var taskId = message.TaskId;

            _logger.LogDebug("processing message from task {id} of type {type}", taskId, message.GetType());

            Task handler;
            switch (message)
            {
                case TaskMessage m:
                    handler = HandleTaskMessage(m);
                    break;
                case SolutionMessage m:
                    handler = HandleSolutionMessage(m);
                    break;
                default:
                    // Unknown message types from the runner are only logged at Debug level and
                    // skipped.
                    _logger.LogDebug("unhandled message type from task {id} of type {type}", taskId, message.GetType());
                    continue;
            }
            handler
            .ContinueWith(t => _logger.LogError("unhandled error when handling task {id} of type {type}:\n{exc}", taskId, message.GetType(), t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    public async Task<SubmittedStudy?> TryGetStatus(Guid taskId)
    {
        using var _0 = _scope.Time($"Get status for task {taskId}");
        var task = await UseDbContext(ctx => ctx.TryGetTask(taskId));
        return task?.ToSubmittedStudy();
    }

    public async Task<SubmittedStudyWithResult?> TryGetStatusWithResult(Guid taskId, bool all = false)
    {
        using var _0 = _scope.Time($"Get status with result for task {taskId}");
        // all goes both to the query and to the projection, so both use the same setting for which
        // results are included.
        var task = await UseDbContext(ctx => ctx.TryGetTaskWithAllResults(taskId, all));
        var res = task?.ToSubmittedStudyWithResult(all);
        if (res != null)
            _logger.LogDebug("Task {id}: gen: {g}/{mg}, status: {s}, count: {c}", taskId, res.CurrentGeneration, res.MaxGeneration, res.Status, res.Results.Ids.Count);
        return res;
    }

    /// <summary>
    /// Reads the count straight from the runner without a database access and wraps it in an
    /// already completed task.
    /// </summary>
    public Task<int?> GetRunningTasksCount()
    {
        Poll();
        return Task.FromResult<int?>(_taskRunner.RunningTaskCount());
    }

    public bool Shutdown(bool immediateStop)
    {
        using var _ = _scope.Time("Server shutdown requested");
        // When EnableShutdown is off, the method returns false and the host keeps running;
        // otherwise it asks the host to stop and returns true at once.
        if (!_settings.EnableShutdown)
        {
            return false;
        }
        _applicationLifetime.StopApplication();
        return true;
    }

    private async Task CheckPollState(CancellationToken cancellationToken)
    {
        // Zero disables the idle watchdog; a negative value throws, which faults this loop and the
        // Task.WhenAll in ExecuteAsync.
        if (_settings.IdlingTimeout == 0) return;
        if (_settings.IdlingTimeout < 0)
        {
            throw new InvalidOperationException("Invalid idling timeout");
        }
        // IdlingTimeout is in seconds: 30 becomes 30000 ms, and with a check every 500 ms the stop
        // comes within about half a second after 30 s pass since the last Poll while no task is
        // running.
        int timeout = _settings.IdlingTimeout * 1000;
        // Stamps the start time, so the idle period counts from service start if no request
        // arrives.
        Poll();
        do
        {
            try
            {
                await Task.Delay(500, cancellationToken);
            }
            catch { }
            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var current = Volatile.Read(ref _polled);
            var diff = now - current;
            // Idle time alone is not enough: any running task keeps the service alive however long
            // it has been since the last Poll.
            if (cancellationToken.IsCancellationRequested || (diff >= timeout && _taskRunner.RunningTaskCount() <= 0))
            {
                break;
            }
        } while (true);
        _logger.LogInformation("Poll timeout expired, application stopping");
        // Reached after a timeout and also after cancellation, so a host stop also passes through
        // this call.
        _applicationLifetime.StopApplication();
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        using var logScope = _scope.Start("Refinery service stopped");
        // The three loops share stoppingToken and run together; the method completes only when all
        // of them finish, which also closes the log scope.
        await Task.WhenAll(
            HandleProcessQueue(stoppingToken),
            HandleTaskMessageQueue(stoppingToken),
            CheckPollState(stoppingToken)
        );
    }
}
