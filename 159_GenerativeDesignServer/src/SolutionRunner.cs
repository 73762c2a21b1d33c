/*
 * Runs optimization tasks one generation at a time against a Dynamo REST service and streams
 * progress as OptimizerMessage values on one unbounded channel. All tasks share that channel, and
 * it is read through Messages. RunBatchTaskAsync registers a TaskExecutionState per task id and
 * builds a solver, then loops: the solver proposes inputs, RunGeneration executes them as graph
 * jobs and collects the results, and the solver advances. StopBatchTask and PauseBatchTask look
 * the state up by id and fire its cancellation token, which ends the loop before the next
 * generation. For each task the messages run in order: Running, then for each generation a
 * starting message, the solution messages and a finished message, then the final TaskStateChanged.
 */
using GenerativeDesignServer.Dynamo;
using GenerativeDesignServer.Solvers;
using GenerativeDesignServer.Util;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading.Channels;
using Task = System.Threading.Tasks.Task;

namespace GenerativeDesignServer;
public class SolutionRunner(IDynamoRestService dynamoRestService, ILogger<SolutionRunner> logger)
{
    private readonly IDynamoRestService _dynamoRestService = dynamoRestService;
    private readonly ILogger<SolutionRunner> _logger = logger;
    /// <summary>
    /// Incremented for every task start; its value becomes that start's priority, so later starts
    /// get larger numbers.
    /// </summary>
    private int _currentOptimizationTask;

    /// <summary>
    /// Shared with every task state; all durations in messages are differences of its Elapsed
    /// values.
    /// </summary>
    private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
    /// <summary>
    /// Keyed by task id; an entry exists from initialization until just before the exit message is
    /// written, so it is also the set of tasks that can be stopped or paused.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, TaskExecutionState> _executionState = new();
    private readonly Channel<OptimizerMessage> _messages = Channel.CreateUnbounded<OptimizerMessage>();
    public ChannelReader<OptimizerMessage> Messages => _messages.Reader;

    public async Task RunBatchTaskAsync(OptimizerTaskData data)
    {
        var scope = new LogScope(_logger);
        using var _ = scope.Time($"Start task {data.Id}");
        var taskId = data.Id;
        var writer = _messages.Writer;
        // Stays null when initialization throws, so a rejected duplicate start neither removes the
        // running task's entry nor reports an end for it.
        OptimizerMessage? exitMessage = null;
        var initialized = false;
        var start = _stopwatch.Elapsed;
        try
        {
            // Disposed when the try block exits, before the finally block removes the entry from
            // _executionState.
            using var state = InitializeTaskState(taskId, data);
            initialized = true;

            var solver = data.Task.CreateSolver(taskId);
            if (data.ResumeData != null)
            {
                // Solver state is restored from ResumeData before any generation is produced.
                solver.RestoreState(data.ResumeData);
            }

            await writer.WriteAsync(new TaskStateChanged(solver.Info, TaskStatus.Running, default));

            // An empty population would make the loop produce nothing; the throw sends control to
            // the catch block, which logs the error.
            if (solver.PopulationSize == 0)
            {
                exitMessage = new TaskStateChanged(solver.Info, TaskStatus.Cancelled, default);
                throw new Exception($"task {taskId} generates 0 solutions");
            }
            int remaining = 0;
            // ReadyToRun turns false once Cancel or Pause has fired the token; it is checked only
            // here, so a generation that has already started runs to its end.
            while (!solver.HasCompleted && state.ReadyToRun)
            {
                var startGeneration = _stopwatch.Elapsed;
                // Parent ids and random state are captured before GetNextSolutionInputs, so the
                // starting message describes the state the generation was drawn from.
                var parentIds = solver.ParentResultGuids.ToHashSet();
                var randomState = solver.RandomState;
                var evaluations = solver.GetNextSolutionInputs();

                var generationStart = new TaskGenerationStarting(solver.Info, parentIds, randomState);
                await writer.WriteAsync(generationStart);

                var results = await state.RunGeneration(evaluations, _dynamoRestService);
                solver.Advance(results);

                var completedItems = solver.SolvedInGeneration.Select(h => h.Info).ToList();
                var childCount = completedItems.Count;
                var generationComplete = new TaskGenerationFinished(solver.Info, completedItems, _stopwatch.Elapsed - startGeneration);
                await writer.WriteAsync(generationComplete);
                // Only the last generation's count survives the loop, and it decides below whether
                // the task counts as completed.
                remaining = childCount;
            }

            var status = TaskStatus.Failed;
            // Completed needs the solver to be done and every solution of the final generation to
            // have been solved. With a population of 20 and 18 solved, the task is Failed unless a
            // cancel or pause was recorded. Canceled is checked before Paused.
            if (solver.HasCompleted && remaining == solver.Info.PopulationSize)
            {
                status = TaskStatus.Completed;
            }
            else if (state.IsCanceled)
            {
                status = TaskStatus.Cancelled;
            }
            else if (state.IsPaused)
            {
                status = TaskStatus.Paused;
            }
            exitMessage = new TaskStateChanged(solver.Info, status, _stopwatch.Elapsed - start);
        }
        catch (Exception e)
        {
            if (initialized)
            {
                // A bare GenerationInfo built from the id is used here, since the solver may not
                // exist at this point.
                exitMessage = new TaskStateChanged(new GenerationInfo(taskId), TaskStatus.Failed, _stopwatch.Elapsed - start);
            }
            _logger.LogError(e, "Task {taskId} failed", taskId);
        }
        finally
        {
            if (exitMessage != null)
            {
                // The entry is removed before the exit message is written, so once a reader sees
                // that message, StopBatchTask and PauseBatchTask return false and a new start of
                // the same id is accepted.
                _executionState.TryRemove(taskId, out var _);
                await writer.WriteAsync(exitMessage);
            }
        }
    }

    private TaskExecutionState InitializeTaskState(Guid taskId, OptimizerTaskData data)
    {
        // Interlocked.Increment gives each call a distinct number even when starts race.
        var priority = Interlocked.Increment(ref _currentOptimizationTask);
        // If the id is already registered, GetOrAdd returns that entry. Its priority came from an
        // earlier call and differs from the one just drawn, so the check below rejects the
        // restart.
        var execution = _executionState.GetOrAdd(taskId, _ => new TaskExecutionState((short)priority, _messages.Writer, data, _stopwatch));
        if (execution.Priority != (short)priority)
        {
            throw new Exception($"Can't restart task {taskId} while it is running");
        }
        return execution;
    }


    /// <summary>
    /// Returns false when the id has no entry: it never started, failed to initialize or has
    /// already ended.
    /// </summary>
    public bool StopBatchTask(Guid taskId)
    {
        if (_executionState.TryGetValue(taskId, out var state))
        {
            state.Cancel();
            return true;
        }
        return false;
    }

    public bool PauseBatchTask(Guid taskId)
    {
        if (_executionState.TryGetValue(taskId, out var state))
        {
            state.Pause();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts registered entries, including tasks told to stop that are still finishing their
    /// current generation.
    /// </summary>
    public int RunningTaskCount() => _executionState.Count;

    /// <summary>
    /// Per-task control block: a state word records whether a cancel or pause was asked, and one
    /// cancellation token is passed to every graph job of the task.
    /// </summary>
    class TaskExecutionState : IDisposable
    {
        const int None = 0;
        const int Canceled = 1;
        const int Paused = 2;
        /// <summary>
        /// None, Canceled or Paused; read through Volatile and set by Cancel and Pause.
        /// </summary>
        private int _state = None;
        private readonly GraphTarget _target;
        private readonly ChannelWriter<OptimizerMessage> _writer;
        private readonly CancellationTokenSource _cts;

        private readonly Stopwatch _stopwatch;

        public TaskExecutionState(short priority, ChannelWriter<OptimizerMessage> writer, OptimizerTaskData data, Stopwatch stopwatch)
        {
            _target = data.Task.Target;
            _writer = writer;
            _cts = new();
            _stopwatch = stopwatch;
            Priority = priority;
        }

        public CancellationToken CancellationToken => _cts.Token;
        public short Priority { get; }
        public bool IsCanceled => Volatile.Read(ref _state) == Canceled;
        public bool IsPaused => Volatile.Read(ref _state) == Paused;
        public bool ReadyToRun => !CancellationToken.IsCancellationRequested;
        /// <summary>
        /// Submits every package as a graph job, then takes exactly packages.Count entries from a
        /// private channel, one per package, and turns each into a solution message on the shared
        /// writer. Only successful results are returned; cancelled and failed solutions appear only
        /// as SolutionCancelled or SolutionError messages.
        /// </summary>
        public async Task<List<SolutionGraphResult>> RunGeneration(List<SolvePackage> packages, IDynamoRestService dynamoService)
        {
            var completionChannel = Channel.CreateUnbounded<(SolutionInfo info, Task<GraphResult> task, TimeSpan startedAt)>();
            foreach (var package in packages)
            {
                var info = package.Info;
                var startedAt = _stopwatch.Elapsed;

                // Once the token fires, the remaining packages are not sent, but a pre-failed task
                // is still written so the read loop below gets its full count.
                if (CancellationToken.IsCancellationRequested)
                {
                    var cancelledTask = Task.FromException<GraphResult>(new OperationCanceledException());
                    await completionChannel.Writer.WriteAsync((info, cancelledTask, startedAt));
                    continue;
                }

                // The job's priority comes from the solution info combined with this task's
                // priority.
                var job = new DynamoJob(_target, package.Values, info.GetPriority(Priority));
                var task = dynamoService.ExecuteGraphAsync(job, CancellationToken);

                // success or failure don't matter - this exists to signal when the job has finished
                // notice we don't wait for the write - as the reader reads in the order the tasks
                // are submitted, and always waits for them to complete, regardless of other pending
                // items written in the queue.
                #pragma warning disable CS4014, CA2016
                task.ContinueWith(async t => await completionChannel.Writer.WriteAsync((info, task, startedAt)));
                #pragma warning restore CS4014, CA2016
            }

            var results = new List<SolutionGraphResult>();
            for (var i = 0; i < packages.Count; i ++)
            {
                // A job cancelled by the token surfaces as OperationCanceledException when awaited
                // and is reported as SolutionCancelled rather than as an error.
                var (info, execution, start) = await completionChannel.Reader.ReadAsync();
                SolutionMessage message;

                try
                {
                    var result = await execution;
                    var graphResult = new SolutionGraphResult(info, result, _stopwatch.Elapsed - start);
                    message = graphResult;
                    results.Add(graphResult);
                }
                catch (OperationCanceledException)
                {
                    message = new SolutionCancelled(info);
                }
                catch (Exception e)
                {
                    message = new SolutionError(info, e);
                }
                await _writer.WriteAsync(message);
            }
            return results;
        }

        public void Cancel()
        {
            // Written unconditionally, so a cancel overrides a pause that already happened.
            Volatile.Write(ref _state, Canceled);
            _cts.Cancel();
        }

        public void Pause()
        {
            // Only moves from None, so a pause after a cancel keeps the task marked canceled.
            Interlocked.CompareExchange(ref _state, Paused, None);
            _cts.Cancel();
        }

        public void Dispose() => _cts.Dispose();
    }
}
