/*
 * Checks two start-up helpers. One is RetryEngine, which repeats a failing attempt up to a count
 * and prepares before each retry. The other is FirstInitializationGatePolicy, which runs first
 * initializations one at a time until one succeeds. TaskCompletionSources decide when each attempt
 * finishes, so the order and overlap of runs can be observed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2;
using Xunit;

namespace WebOnDesktop.Tests
{
    /// <summary>The browser's start-up: the retry engine that repeats a failed initialization and the gate that lets one first initialization run at a time.</summary>
    public class BrowserInitializationTests
    {
        [Fact]
        public async Task RetryEngineRepeatsFailedAttemptsAndPreparesBeforeEachRetry()
        {
            var log = new List<string>();
            // Attempts are numbered from 1, and the preparation runs before each retry but not
            // before the first attempt, as the log order shows.
            bool ok = await RetryEngine.ExecuteAsync(3,
                attempt => { log.Add("try " + attempt); return Task.FromResult(attempt == 3); },
                attempt => { log.Add("prepare " + attempt); return Task.CompletedTask; });

            Assert.True(ok);
            Assert.Equal(new[] { "try 1", "prepare 2", "try 2", "prepare 3", "try 3" }, log);
        }

        [Fact]
        public async Task RetryEngineGivesUpAfterTheLastAttempt()
        {
            int attempts = 0;
            // A null preparation is accepted; all three attempts fail and the result is false.
            bool ok = await RetryEngine.ExecuteAsync(3, _ => { attempts++; return Task.FromResult(false); }, null);

            Assert.False(ok);
            Assert.Equal(3, attempts);
        }

        [Fact]
        public async Task RetryEngineStopsAtAnExceptionFromThePreparation()
        {
            int attempts = 0;
            // An exception from the preparation before attempt 2 propagates at once, so no second
            // attempt runs.
            await Assert.ThrowsAsync<OperationCanceledException>(() => RetryEngine.ExecuteAsync(3,
                _ => { attempts++; return Task.FromResult(false); },
                _ => throw new OperationCanceledException()));

            Assert.Equal(1, attempts);
        }

        [Fact]
        public async Task GateRunsFirstInitializationsOneAtATimeUntilOneSucceeds()
        {
            var gate = new FirstInitializationGatePolicy();
            // Completed when the first run starts, so the second call is made while the first is
            // still holding the gate.
            var firstStarted = new TaskCompletionSource();
            var releaseFirst = new TaskCompletionSource<bool>();
            // maxRunning records the highest overlap; 1 shows the gated runs never overlapped.
            int running = 0, maxRunning = 0;

            async Task<bool> Run(Task<bool> outcome)
            {
                maxRunning = Math.Max(maxRunning, ++running);
                firstStarted.TrySetResult();
                bool result = await outcome;
                running--;
                return result;
            }

            Task<bool> first = gate.ExecuteAsync(true, () => Run(releaseFirst.Task));
            await firstStarted.Task;
            Task<bool> second = gate.ExecuteAsync(true, () => Run(Task.FromResult(true)));
            // Time for the second run to start if the gate were not holding it.
            await Task.Delay(50);
            Assert.False(second.IsCompleted);

            // The first fails, so the second runs under the gate and its success opens it for everyone.
            releaseFirst.SetResult(false);
            Assert.False(await first);
            Assert.True(await second);
            Assert.Equal(1, maxRunning);

            // After a success the gate is open: this call stays pending while the next one
            // completes at once.
            var blocked = new TaskCompletionSource<bool>();
            Task<bool> third = gate.ExecuteAsync(true, () => blocked.Task);
            Assert.True(await gate.ExecuteAsync(true, () => Task.FromResult(true)));
            blocked.SetResult(true);
            Assert.True(await third);
        }

        [Fact]
        public async Task DisabledGateLetsInitializationsRunTogether()
        {
            var gate = new FirstInitializationGatePolicy();
            var blocked = new TaskCompletionSource<bool>();
            // false disables the gate: the second call completes and returns its own false while
            // the first is still pending.
            Task<bool> first = gate.ExecuteAsync(false, () => blocked.Task);

            Assert.False(await gate.ExecuteAsync(false, () => Task.FromResult(false)));
            blocked.SetResult(true);
            Assert.True(await first);
        }
    }
}
