/*
 * TaskThrottler gives concurrent callers the one call that is still running, and starts a new call
 * only after the previous one has finished. A failed call's exception reaches both its caller and
 * the throttler's Task. RetryQueue hands out jobs in the order of their priorities from
 * SolutionInfo.GetPriority, puts retried jobs back in that order, and makes a waiting reader pend
 * until a job is enqueued.
 */
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.Tests;

public class UtilTests
{
    [Fact]
    public async Task ThrottlerSharesOneRunningCallAndEndsOnAFailure()
    {
        var calls = 0;
        var gate = new TaskCompletionSource<bool>();
        // The lambda reads `gate` when it is called, so reassigning gate at the next step makes
        // the following call return the new task.
        var throttler = new TaskThrottler<bool>(_ => { calls++; return gate.Task; }, CancellationToken.None);

        var first = throttler.GetOrStartTask(CancellationToken.None);
        var second = throttler.GetOrStartTask(CancellationToken.None);
        gate.SetResult(true);
        Assert.True(await first && await second);
        Assert.Equal(1, calls);

        gate = new TaskCompletionSource<bool>();
        var third = throttler.GetOrStartTask(CancellationToken.None);
        // The earlier call has completed, so this request starts a fresh call, which is the
        // second.
        Assert.Equal(2, calls);
        gate.SetException(new InvalidOperationException("down"));
        await Assert.ThrowsAsync<InvalidOperationException>(() => third);
        await Assert.ThrowsAsync<InvalidOperationException>(() => throttler.Task);
    }

    [Fact]
    public async Task RetryQueueHandsOutTheEarlierStudysJobsFirstAndTakesRetriesBack()
    {
        var task = Guid.NewGuid();
        // The expected order below shows that the study number outranks the generation, and the
        // generation outranks the solution number.
        long Priority(short study, int generation, int solution) => new SolutionInfo(task, 200, generation, solution).GetPriority(study);
        var queue = new RetryQueue<long>(Comparer<long>.Default);
        await queue.EnqueueAsync(Priority(2, 1, 1));
        await queue.EnqueueAsync(Priority(1, 2, 1));
        await queue.EnqueueAsync(Priority(1, 1, 128));

        var first = await queue.GetJobAsync(CancellationToken.None);
        Assert.Equal(Priority(1, 1, 128), first);
        // The retried job comes out again ahead of the jobs that were queued behind it.
        await queue.EnqueueRetryAsync(first);
        foreach (var expected in new[] { Priority(1, 1, 128), Priority(1, 2, 1), Priority(2, 1, 1) })
            Assert.Equal(expected, await queue.GetJobAsync(CancellationToken.None));

        // With the queue empty, the read stays pending until the next enqueue, here the raw value
        // 7.
        var waiting = queue.GetJobAsync(CancellationToken.None);
        Assert.False(waiting.IsCompleted);
        await queue.EnqueueAsync(7);
        Assert.Equal(7, await waiting);
    }
}
