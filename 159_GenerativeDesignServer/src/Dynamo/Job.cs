/*
 * Wraps one queued graph run and tracks how many more attempts it may get. TryExecuteGraphAsync
 * makes a single attempt on the given process. It completes Task on success; otherwise it spends
 * the Retries or Timeouts budget, depending on the failure. Completed turns true once Task is done
 * or either budget reaches zero, and Task is then faulted with every exception collected so far.
 * Callers repeat attempts until Completed, then call Dispose.
 */
using GenerativeDesignServer.Configuration;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GenerativeDesignServer.Dynamo;

internal class Job : IDisposable
{
    private readonly List<Exception> _exceptions = [];
    private readonly TaskCompletionSource<GraphResult> _tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly CancellationTokenRegistration _reg;
    private readonly CancellationToken _cancellationToken;
    private readonly RunGraph _body;

    public static IComparer<Job> Comparer { get; } = new JobComparer();

    public Task<GraphResult> Task => _tcs.Task;

    public long Priority { get; }

    public int Retries { get; private set; }
    public int Timeouts { get; private set; }

    /// <summary>
    /// Example: with 5 retries and 3 timeouts, three time-outs in a row complete the job even
    /// though 2 retries remain.
    /// </summary>
    public bool Completed => _tcs.Task.IsCompleted || Retries <= 0 || Timeouts <= 0;


    public Job(DynamoJob job, DynamoProcessSettings settings, CancellationToken cancellationToken)
    {
        Priority = job.Priority;
        _cancellationToken = cancellationToken;
        // Cancelling the job's own token cancels Task, and Completed then becomes true.
        _reg = _cancellationToken.Register(() =>
        {
            _tcs.TrySetCanceled(_cancellationToken);
        });

        Retries = settings.GraphRetries;
        Timeouts = settings.GraphTimeouts;
        _body = new RunGraph
        {
            Target = job.Target,
            Inputs = job.Variables,
            GetGeometry = true,
            GetImage = true,
            ResultData = new GraphInfoOptions
            {
                Status = true,
                Outputs = true,
                Inputs = true,
                Issues = settings.IncludeGraphIssues
            }
        };
    }

    public async ValueTask TryExecuteGraphAsync(DynamoProcessWrapper process, CancellationToken cancellationToken)
    {
        // Either the job's token or the worker's token ends the attempt.
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(_cancellationToken, cancellationToken);
        try
        {
            var result = await process.UseClient((c, t) => c.PostGraphRunAsync(_body, t), cts.Token);
            _tcs.TrySetResult(result);
            process.Reset500Count();
            return;
        }
        catch (ApiException e) when (e.StatusCode >= 500 && e.StatusCode < 600)
        {
            // A 500 that leaves the process under its threshold returns without spending a retry.
            // The worker's health check then decides whether the process survives.
            process.Received500();
            _exceptions.Add(e);

            if (!process.Check500Exceeded())
            {
                return;
            }
        }
        catch (Exception e) when (e is HttpRequestException or OperationCanceledException && e.InnerException is TimeoutException)
        {
            _exceptions.Add(e);
            // A time-out costs one from Timeouts and also one from Retries, through the shared
            // decrement below.
            Timeouts--;
        }
        catch (OperationCanceledException e)
        {
            // A cancellation before any failure just cancels the job. After earlier failures the
            // job is ended instead, and Retries falls to -1 below.
            if (_exceptions.Count == 0)
            {
                _tcs.TrySetCanceled(cts.Token);
                return;
            }
            _exceptions.Add(e);
            Retries = 0;
        }
        catch (Exception e)
        {
            _exceptions.Add(e);
        }
        // Every failure that reaches this point spends one retry. This includes a 500 that pushed
        // the process over its threshold.
        Retries--;

        if (Completed)
        {
            _tcs.TrySetException(new AggregateException(_exceptions));
        }
    }
    public void Dispose()
    {
        _reg.Dispose();
        // Makes sure anything awaiting Task does not wait forever. This has no effect if Task has
        // already finished.
        _tcs.TrySetException(new ObjectDisposedException("job disposed"));
    }


    private class JobComparer : IComparer<Job>
    {
        public int Compare(Job? x, Job? y)
        {
            // A lower Priority value sorts first, and null sorts last. Equal priorities compare as
            // equal.
            var lx = x?.Priority ?? long.MaxValue;
            var ly = y?.Priority ?? long.MaxValue;

            return lx.CompareTo(ly);
        }
    }
}
