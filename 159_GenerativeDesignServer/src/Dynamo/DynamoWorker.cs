/*
 * Runs one worker slot: it starts a Dynamo process, feeds it jobs until it dies, then starts
 * another, until cancelled. Starting waits for the process to announce its server port on standard
 * output and then for a passing health check, with up to three attempts on ports taken from the
 * shared allocator. A job stays on the same process until it is completed. A job still unfinished
 * when the process dies is handed back to the queue through EnqueueRetryAsync.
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

internal class DynamoWorker
{
    private readonly HttpClient _client;
    private readonly int _index;
    private readonly WorkerSharedData _data;
    private readonly ILogger _logger;
    private readonly LogScope _scope;

    public DynamoWorker(int index, HttpClient _client, WorkerSharedData data)
    {
        _index = index;
        this._client = _client;
        _data = data;
        _logger = _data.Logger;
        _scope = new LogScope(_data.Logger);
    }


    public async Task RunAsync(CancellationToken cancellationToken)
    {
        // -1 means no previous port on the first start. Later it is the port of the process that
        // just died.
        var currentPort = -1;
        while (!cancellationToken.IsCancellationRequested)
        {
            // If every start attempt fails, the exception leaves RunAsync and the worker loop
            // ends.
            var process = await InitProcessAsync(currentPort, cancellationToken);

            currentPort = process.Port;

            var reason = await RunJobsAsync(process, cancellationToken);

            _logger.LogInformation("{process} died: {reason}", this, reason);
        }
    }


    private async ValueTask<string> RunJobsAsync(DynamoProcessWrapper process, CancellationToken cancellationToken)
    {

        using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // Cancels the local token as soon as the process has a stopping reason, which interrupts
        // both waiting for a job and a graph run in progress.
        var monitoringTask = process.MonitoringTask.ContinueWith(t =>
        {
            cts.Cancel();
            return t.Result;
        });


        Job? job = null;
        while (!cts.Token.IsCancellationRequested)
        {

            // A job that is not yet completed is kept and tried again on the same process in the
            // next iteration.
            if (job == null)
            {
                try
                {
                    job = await _data.Jobs.GetJobAsync(cts.Token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
            }

            // Failures are recorded inside the job, so this call does not throw for ordinary graph
            // errors.
            await job.TryExecuteGraphAsync(process, cts.Token);
            // Checks the process after every attempt. A failed check ends the loop and leaves any
            // unfinished job for re-queueing.
            if (!await process.CheckAsync(cancellationToken))
            {
                break;
            }
            if (job.Completed)
            {
                job.Dispose();
                job = null;
            }
        }
        // Also covers a job cancelled mid-attempt because the process died. Completed jobs are not
        // re-queued.
        if (job?.Completed == false)
        {
            await _data.Jobs.EnqueueRetryAsync(job);
        }

        // Makes sure the process is gone. The monitoring task then yields the first stopping
        // reason, which RunAsync logs.
        process.Kill();
        return await monitoringTask;
    }

    /// <summary>
    /// Watches a starting process's output streams. Started completes when the expected
    /// server-started line appears, and is cancelled on a connection error line, end of output,
    /// process exit, or cancellation of the token passed in.
    /// </summary>
    private class ProcessMessageHandler
    {
        private readonly ProcessData _data;
        private readonly ILogger _logger;
        private readonly TaskCompletionSource _tcs = new();

        public Task Started => _tcs.Task;

        public ProcessMessageHandler(ProcessData data, ILogger logger, CancellationToken token)
        {
            _logger = logger;
            _data = data;
            // Subscribed before the process starts so the first lines are not missed. Standard
            // output is both logged and scanned for the start line.
            _data.Process.OutputDataReceived += DataReceived;
            _data.Process.OutputDataReceived += Log;
            _data.Process.ErrorDataReceived += Err;
            _data.Process.Exited += Exited;

            // When the start timeout or the worker's token fires, Started is cancelled. After a
            // successful start this does nothing.
            token.Register(Unsubscribe);
        }

        private void Exited(object? sender, EventArgs e)
        {
            // Only the exit removes the logging handlers, so output stays logged for the whole
            // life of the process.
            _data.Process.Exited -= Exited;
            _data.Process.OutputDataReceived -= Log;
            _data.Process.ErrorDataReceived -= Err;
            Unsubscribe();
            Log(LogLevel.Debug, "Process exited");

        }

        private void Log(LogLevel level, string? message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }
            _logger.Log(level, "DynamoWpfCli {idx}:Port {port}: {message}", _data.ProcessIndex, _data.Port, message);
        }

        private void Log(object sender, DataReceivedEventArgs e)
        {
            Log(LogLevel.Debug, e.Data);
        }

        private void Err(object sender, DataReceivedEventArgs e)
        {
            Log(LogLevel.Error, e.Data);
        }

        private void DataReceived(object sender, DataReceivedEventArgs e)
        {
            var data = e.Data;
            // Null data means the stream has closed. It falls through to Unsubscribe, which
            // cancels Started.
            if (data != null)
            {
                // The port is part of the match, so a line about another port does not count as a
                // start.
                if (data.Contains($"server started on port {_data.Port}"))
                {
                    _tcs.TrySetResult();
                }
                else if (data.Contains("Error handling connection"))
                {
                    _tcs.TrySetCanceled();
                }
                else
                {
                    // Any other line is ignored and scanning continues.
                    return;
                }
            }
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            _data.Process.OutputDataReceived -= DataReceived;
            // No effect if Started has already completed successfully.
            _tcs.TrySetCanceled();
        }
    }

    private async Task<DynamoProcessWrapper> InitProcessAsync(int currentPort, CancellationToken cancellationToken)
    {
        using var __ = _scope.Start($"{this} initialized");
        // Disposed when this method returns, on success or failure.
        using var ports = _data.Ports.GetPorts(currentPort);


        var wrapperLogger = _data.LoggerFactory.CreateLogger<DynamoProcessWrapper>();
        const int retries = 3;

        for (var i = 0; i < retries; i++)
        {
            Exception exception;
            try
            {
                // Each attempt takes the next port from the allocator.
                var data = await StartDynamoProcessAsync(ports.Next(), _data.Settings, cancellationToken);

                var process = new DynamoProcessWrapper(data, wrapperLogger, _client, cancellationToken);
                // A failed check sets a stopping reason, and the wrapper's monitor then kills the
                // process.
                var success = await process.CheckAsync(cancellationToken);
                if (success)
                {
                    return process;
                }
                // Turns the stopping reason into the failure for this attempt.
                throw new Exception(await process.MonitoringTask);
            }
            catch (Exception e)
            {
                exception = e;
                __.Log($"{nameof(InitProcessAsync)} failure: {exception}");

                // Cancellation stops further attempts. Other failures move on to the next attempt.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
            }

        }
        __.Exit($"{this} failed to initialize");
        throw new Exception("Failed to initialize process");
    }

    private async Task<ProcessData> StartDynamoProcessAsync(int port, DynamoProcessSettings settings, CancellationToken cancellationToken)
    {
        // The executable path and packages path come from the settings. The port chosen here must
        // match the one the output handler waits for.
        var startInfo = new ProcessStartInfo(settings.ExecutablePath, ["--playerport", port.ToString(), "--keepalive", "--noconsole", "--userdata", settings.PackagesPath])
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            CreateNoWindow = true,
            UseShellExecute = false
        };
        startInfo.EnvironmentVariables.Add("name", $"RestDynamo:{port}");
        // EnableRaisingEvents is required for the Exited handlers in both the output handler and
        // the wrapper.
        var process = new Process
        {
            StartInfo = startInfo,
            EnableRaisingEvents = true,

        };
        var data = new ProcessData(process, _index, port, settings);
        // Limits the wait for the start line to StartTimeout, which is 20 s by default, and also
        // ends it if the worker is cancelled.
        using var timeout = new CancellationTokenSource(settings.StartTimeout);
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(timeout.Token, cancellationToken);
        var handler = new ProcessMessageHandler(data, _logger, cts.Token);

        process.Start();
        DynamoProcessTracker.TrackChildProcess(process);
        // Asynchronous reads must begin for the OutputDataReceived and ErrorDataReceived events to
        // fire.
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();

        try
        {
            await handler.Started;
        }
        catch (TaskCanceledException)
        {
            // A process that never announced its port is killed, so no stray instance is left
            // running.
            process.Kill();
            process.Dispose();
            throw new Exception("Process did not initialize in time");
        }
        return data;
    }

    public override string ToString()
    {
        return $"DynamoProcess {_index}";
    }
}
