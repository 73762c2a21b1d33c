/*
 * Owns one running Dynamo process and decides when it must be treated as dead. The constructor
 * starts MonitorAsync, which races a periodic health loop, a memory watcher, the health
 * throttler's task and the stopping-reason task itself, so whichever ends first stops the rest and
 * kills the process. Every stop path writes a reason into one TaskCompletionSource where the first
 * reason wins, and callers read it through MonitoringTask. All HTTP traffic to the process, graph
 * runs and health checks alike, goes through UseClient one call at a time.
 */
using GenerativeDesignServer.Configuration;
using GenerativeDesignServer.Util;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GenerativeDesignServer.Dynamo;

internal class DynamoProcessWrapper
{
    /// <summary>
    /// Number of over-limit memory readings in a row that are tolerated before the process is
    /// stopped.
    /// </summary>
    private const int AllowedMemoryViolations = 5;
    private readonly ProcessData _data;
    private readonly DynamoProcessSettings _settings;
    private readonly Process _process;
    private readonly Client _client;
    /// <summary>
    /// Completed once with the first stopping reason. Later TrySetResult calls are ignored.
    /// Continuations run asynchronously, so setting it from the Exited event does not run awaiting
    /// code inline.
    /// </summary>
    private readonly TaskCompletionSource<string> _monitorTcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly SemaphoreSlim _clientLock = new(1, 1);
    /// <summary>
    /// Kept as a counter so that Interlocked.Increment lets exactly one caller perform the kill.
    /// </summary>
    private int _killed;
    /// <summary>
    /// Counts 500 responses. A successful graph run resets it to zero.
    /// </summary>
    private int _500ErrorCount;

    private readonly TaskThrottler<bool> _healthThrottle;

    private readonly ILogger _logger;

    public Task<string> MonitoringTask { get => _monitorTcs.Task; }

    public int Port { get => _data.Port; }

    public int PId { get; }

    /// <summary>
    /// Also true after any stopping reason has been set, even if the OS process is still running.
    /// </summary>
    public bool HasDied => _killed > 0 || MonitoringTask.IsCompleted;

    public DynamoProcessWrapper(ProcessData data, ILogger logger, HttpClient client, CancellationToken cancellationToken)
    {
        _data = data;
        _settings = data.Settings;
        _process = data.Process;
        _logger = logger;
        _client = new(client)
        {
            BaseUrl = $"http://localhost:{data.Port}/v1"
        };
        PId = _process.Id;


        // Needs EnableRaisingEvents on the Process, which the worker sets before starting it.
        _process.Exited += ProcessExited;
        // Cancellation of the worker's token kills the process directly, without waiting for the
        // monitor loop.
        cancellationToken.Register(Kill);
        _healthThrottle = new TaskThrottler<bool>(CheckHealthAsync, cancellationToken);
        // Fire-and-forget. The loop reports its end only through MonitoringTask and the final
        // Kill.
        _ = MonitorAsync(cancellationToken);
    }

    private void ProcessExited(object? sender, EventArgs e)
    {

        _process.Exited -= ProcessExited;
        SetStoppingReason("Process exited unexpectedly");
    }

    public override string ToString()
    {
        return $"DynamoProcess {_data.ProcessIndex}:PId {PId}:Port {_data.Port}";
    }

    public void Kill()
    {
        // Kill runs from cancellation, from the monitor's finally block and from the worker, so
        // every call after the first returns here.
        if (Interlocked.Increment(ref _killed) != 1)
        {
            return;
        }
        SetStoppingReason("Process was killed");
        // Kill can throw if the process has already exited. That case is ignored so that Dispose
        // still runs.
        try { _process.Kill(); } catch { }
        _process.Dispose();
    }

    public void Received500()
    {
        Interlocked.Increment(ref _500ErrorCount);
    }

    public void Reset500Count()
    {
        Interlocked.Exchange(ref _500ErrorCount, 0);
    }

    /// <summary>
    /// With Max500Responses at 3, the counts 0 to 3 pass and 4 exceeds.
    /// </summary>
    public bool Check500Exceeded() => Volatile.Read(ref _500ErrorCount) > _settings.Max500Responses;

    private void SetStoppingReason(string reason) => _monitorTcs.TrySetResult(reason);

    private async Task MonitorAsync(CancellationToken cancellationToken)
    {
        // Uses the process data as the logging scope for everything the monitors log.
        using var _ = _logger.BeginScope(_data);
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        try
        {
            // WhenAny returns as soon as one of the four tasks ends, whether by success, failure
            // or cancellation. It includes MonitoringTask so that an exit or kill elsewhere also
            // ends the loop.
            await Task.WhenAny(MonitorHealthAsync(cts.Token), MonitorMemoryAsync(cts.Token), _healthThrottle.Task, MonitoringTask);
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            _logger.LogError("{process} monitoring error: {ex}", this, ex);
        }
        finally
        {
            // Stops the health and memory loops that are still running.
            cts.Cancel();

            // Only takes effect if nothing else has set a reason already.
            SetStoppingReason("Monitor loop exited");
            Kill();

            _logger.LogDebug("{process} monitor loop exited", this);
        }
    }

    public Task<bool> CheckAsync(CancellationToken cancellationToken)
    {

        if (HasDied || cancellationToken.IsCancellationRequested)
        {
            return Task.FromResult(false);
        }

        // A faulted or cancelled check is mapped to false instead of throwing, so callers only
        // ever see a bool.
        return _healthThrottle
            .GetOrStartTask(cancellationToken)
            .ContinueWith(t => t.IsCompletedSuccessfully && t.Result);
    }

    private async Task MonitorMemoryAsync(CancellationToken cancellationToken)
    {
        var prevTimeout = 0;
        var timeout = 100;
        var violations = 0;
        while (!cancellationToken.IsCancellationRequested)
        {
            long mem;
            try
            {
                _process.Refresh();
                // Refresh is needed, otherwise the Process object returns cached figures. Shifting
                // by 20 turns bytes into megabytes.
                mem = _process.PrivateMemorySize64 >> 20;
            }
            catch (Exception ex)
            {
                SetStoppingReason("Unable to read memory of Dynamo process: " + ex.Message);
                break;
            }
            if (mem > _settings.MaxMemory)
            {
                // While readings stay over the limit, the delay grows like a Fibonacci sequence:
                // 100, 200, 300 and then 500 ms. The fifth reading in a row, about 1.1 s after the
                // first, stops the process. Any reading under the limit restores the 100 ms
                // polling.
                violations++;
                if (violations >= AllowedMemoryViolations)
                {
                    SetStoppingReason($"Max memory usage ({_settings.MaxMemory} MB) exceeded {AllowedMemoryViolations} times in a row ({mem} MB).");
                    break;
                }

                (timeout, prevTimeout) = (timeout + prevTimeout, timeout);
            }
            else
            {
                timeout = 100;
                prevTimeout = 0;
                violations = 0;
            }
            await Task.Delay(timeout, cancellationToken);
        }
    }

    private async Task MonitorHealthAsync(CancellationToken cancellationToken)
    {
        var stopWatch = Stopwatch.StartNew();
        while (!cancellationToken.IsCancellationRequested)
        {
            var start = stopWatch.ElapsedMilliseconds;
            var result = await _healthThrottle.GetOrStartTask(cancellationToken);
            if (!result)
            {
                break;
            }
            var elapsed = stopWatch.ElapsedMilliseconds - start;
            // HealthTimeout also serves as the interval here. For example, a check that takes
            // 1,200 ms with 5000 configured is followed by a 3,800 ms wait, and a check slower
            // than the interval is followed by none.
            var remaining = _settings.HealthTimeout - (int)elapsed;
            if (remaining > 0)
            {
                await Task.Delay(remaining, cancellationToken);
            }
        }
    }

    public async Task<T> UseClient<T>(Func<Client, CancellationToken, Task<T>> func, CancellationToken cancellationToken)
    {
        // Serialises all calls to the process, so a health check waits for a running graph to
        // finish.
        await _clientLock.WaitAsync(cancellationToken);
        try
        {
            return await func.Invoke(_client, cancellationToken);
        }
        finally
        {
            _clientLock.Release();
        }
    }

    private async Task<bool> CheckHealthAsync(CancellationToken cancellationToken)
    {
        // The 500 counter is checked here, so a flood of server errors from graph runs ends the
        // process at its next health check.
        if (Check500Exceeded())
        {
            SetStoppingReason($"500 error threshold exceeded ({_500ErrorCount} errors)");
            return false;
        }

        var backoff = 0;
        for (var retries = 0; retries < _settings.HealthRetries; retries++)
        {
            if (HasDied)
            {
                return false;
            }
            // This timeout covers only the request. Waiting for the client lock uses the outer
            // token, so a long graph run delays the check without using up retries.
            using var timeout = new CancellationTokenSource(_settings.HealthTimeout);
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeout.Token);

            try
            {
                // Returns on the first successful response. A time-out, cancellation or error
                // falls through to the next attempt.
                return await UseClient(async (c, t) =>
                {
                    await c.GetHealthAsync(cts.Token);
                    return true;
                }, cancellationToken
                );

            }
            catch (TaskCanceledException) { }
            catch (ApiException e)
            {
                _logger.LogWarning("{process} api error during health check {ex}", this, e.Message);
                // Only API errors add a delay, which grows by 50 ms for each one: 50, 100, 150 ms.
                backoff++;
            }
            catch (Exception e)
            {
                _logger.LogWarning("{process} unexpected health check exception {ex}", this, e.Message);
            }

            if (backoff > 0)
            {
                _logger.LogDebug("{proc} backing off due to error", this);
                await Task.Delay(backoff * 50, cancellationToken);
            }
        }

        // Reached after HealthRetries failed attempts, which is five by default, each limited to
        // HealthTimeout.
        SetStoppingReason("Health retry count exceeded");
        return false;
    }

}
