/*
 * Checks SolutionRunner with an evaluation service whose calls never finish, so a started batch
 * task stays running. Running the same task data a second time posts no message and leaves the
 * running count at one. Stopping the task ends the first run, and its last message is a state
 * change to Cancelled.
 */
using GenerativeDesignServer.Dynamo;
using Microsoft.Extensions.Logging.Abstractions;

namespace GenerativeDesignServer.Tests;

public class SolutionRunnerTests
{
    /// <summary>Evaluations that end only when cancelled.</summary>
    private sealed class Never : IDynamoRestService
    {
        /// <summary>
        /// The TaskCompletionSource is never completed, so WaitAsync ends only when the token is
        /// cancelled, and then it throws.
        /// </summary>
        public Task<GraphResult> ExecuteGraphAsync(DynamoJob job, CancellationToken cancellationToken) =>
            new TaskCompletionSource<GraphResult>().Task.WaitAsync(cancellationToken);
    }

    [Fact]
    public async Task StartingARunningTaskAgainLeavesItRunningAndStoppable()
    {
        var runner = new SolutionRunner(new Never(), NullLogger<SolutionRunner>.Instance);
        var data = new OptimizerTaskData(Guid.NewGuid(), new RandomizeStudy
        {
            Solutions = 2, Variables = [new() { NodeId = Guid.NewGuid(), Value = "1", MinValue = 0, MaxValue = 10 }]
        });
        var run = runner.RunBatchTaskAsync(data);
        Assert.Equal(TaskStatus.Running, ((TaskStateChanged)await runner.Messages.ReadAsync()).NewState);
        Assert.IsType<TaskGenerationStarting>(await runner.Messages.ReadAsync());

        // This second call completes while the first run is still pending.
        await runner.RunBatchTaskAsync(data);
        Assert.False(runner.Messages.TryRead(out _));
        Assert.Equal(1, runner.RunningTaskCount());

        Assert.True(runner.StopBatchTask(data.Id));
        await run;
        var messages = new List<OptimizerMessage>();
        while (runner.Messages.TryRead(out var message)) messages.Add(message);
        // `messages[^1]` is the last message read once the run has ended.
        Assert.Equal(TaskStatus.Cancelled, ((TaskStateChanged)messages[^1]).NewState);
        Assert.Equal(0, runner.RunningTaskCount());
    }
}
