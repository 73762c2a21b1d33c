/*
 * Runs one unit of work through a background external event and exposes completion as an awaitable
 * bool task. Run links the caller's token with the one given at construction, so either can
 * cancel. Success sets true, and cancellation seen on the linked source cancels the task. Any
 * other exception faults it. The work's own result is not carried here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Extensions;

namespace Autodesk.Revit.Addin.Support;

internal class UnitOfRevitEventWorkRunner
{
    private readonly TaskCompletionSource<bool> _tcs;
    private readonly IBackgroundExternalEvent _backgroundEvent;
    private readonly IUnitOfRevitEventWork _work;
    private readonly CancellationToken _ct;

    public UnitOfRevitEventWorkRunner(IBackgroundExternalEvent backgroundEvent, IUnitOfRevitEventWork work, CancellationToken ct)
    {
        Check.IsNotNull(backgroundEvent);
        Check.IsNotNull(work);
        _backgroundEvent = backgroundEvent;
        _work = work;
        _ct = ct;
        // Completed only from Run; awaiting the runner waits for that.
        _tcs = new TaskCompletionSource<bool>();
    }

    public TaskAwaiter<bool> GetAwaiter()
    {
        return _tcs.Task.GetAwaiter();
    }

    public async Task Run(CancellationToken ct)
    {
        // The linked source is disposed when Run ends, whatever the outcome.
        using var combinedCancel = CancellationTokenSource.CreateLinkedTokenSource(ct, _ct);
        try
        {
            await _backgroundEvent.Run(_work, combinedCancel.Token).ConfigureAwait(false);
            _tcs.SetResult(true);
        }
        catch (OperationCanceledException) when (combinedCancel.IsCancellationRequested)
        {
            // The filter turns only cancellation of either linked token into a canceled task;
            // other cancellations fault it.
            _tcs.SetCanceled();
        }
        catch (Exception e)
        {
            _tcs.SetException(e);
        }
    }
}
