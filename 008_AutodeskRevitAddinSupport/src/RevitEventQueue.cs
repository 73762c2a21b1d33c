/*
 * Runs work on Revit through one background loop. Post and ExecuteAsync wrap the delegate in a
 * runner bound to the background external event and add it to a producer-consumer queue.
 * ProcessQueue takes runners one at a time and awaits each Run before taking the next. Post
 * returns at once, and the postable work wrapper sends its failures to the exception dispatcher;
 * ExecuteAsync awaits the runner and then the work for its result. Dispose only sets a flag and
 * frees the token source, so Shutdown must be called first, since it throws once the object is
 * disposed.
 */
using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;
using Nito.AsyncEx;
using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using UX = Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// A queue of work to be executed by Revit
/// </summary>
public sealed class RevitEventQueue : IRevitEventQueue, IDisposable
{
    /// <summary>
    /// Constructs the command processing queue using the current background external
    /// event handle
    /// </summary>
    /// <param name="backgroundEvent">External event handler</param>
    /// <param name="revitExceptionDispatch">Exception display</param>
    public RevitEventQueue(IBackgroundExternalEvent backgroundEvent, IRevitExceptionDispatcher revitExceptionDispatch)
    {
        Check.IsNotNull(backgroundEvent, nameof(backgroundEvent));
        Check.IsNotNull(revitExceptionDispatch, nameof(revitExceptionDispatch));
        _backgroundEvent = backgroundEvent;
        _workQueue = new AsyncProducerConsumerQueue<UnitOfRevitEventWorkRunner>();
        _shutdown = new CancellationTokenSource();
        _activeTask = Task.Run(this.ProcessQueue);
        _revitExceptionDispatch = revitExceptionDispatch;
    }

    private readonly IRevitExceptionDispatcher _revitExceptionDispatch;
    private readonly IBackgroundExternalEvent _backgroundEvent;
    private readonly AsyncProducerConsumerQueue<UnitOfRevitEventWorkRunner> _workQueue;
    private readonly Task _activeTask;
    private readonly CancellationTokenSource _shutdown;
    private bool _disposed;

    /// <inheritdoc />
    public void Dispose()
    {
        // This neither stops the loop nor completes the queue; afterwards every public member
        // except Dispose throws ObjectDisposedException.
        _disposed = true;
        _shutdown.Dispose();
    }

    /// <inheritdoc />
    public void Shutdown()
    {
        EnsureNotDisposed();
        // Completing the queue first makes later Post calls drop their work in Enqueue. The cancel
        // then ends the loop's wait, so runners still queued are not run.
        this._workQueue.CompleteAdding();
        this._shutdown.Cancel();
        try
        {
            // When cancelled, the loop task ends with an OperationCanceledException; the catch
            // swallows it and any other fault, so Shutdown just returns once the loop has
            // finished.
            this._activeTask.Wait();
        }
        catch
        {
            // ignored.
        }
    }

    /// <inheritdoc />
    public void Post(Action<IUIApplication, CancellationToken> work, CancellationToken ct = default)
    {
        EnsureNotDisposed();
        this.Enqueue(new UnitOfRevitEventWorkRunner(this._backgroundEvent, new RevitPostableEventWork(_revitExceptionDispatch, work), ct), ct);
    }

    /// <inheritdoc />
    public void Post<TArg>(Action<IUIApplication, TArg, CancellationToken> work, TArg argument, CancellationToken ct = default)
    {
        EnsureNotDisposed();
        this.Enqueue(new UnitOfRevitEventWorkRunner(this._backgroundEvent, new RevitPostableEventWork<TArg>(_revitExceptionDispatch, work, argument), ct), ct);
    }

    /// <inheritdoc />
    public async Task ExecuteAsync(Action<IUIApplication, CancellationToken> work, CancellationToken ct)
    {
        EnsureNotDisposed();

        // Wraps the action as a function returning a placeholder true, so the result-returning
        // overload does all the queuing and waiting.
        await this.ExecuteAsync((app, lct) =>
        {
            work(app, lct);
            return true;
        }, ct);
    }

    /// <inheritdoc />
    public async Task ExecuteAsync<TArg>(Action<IUIApplication, TArg, CancellationToken> work, TArg argument, CancellationToken ct)
    {
        EnsureNotDisposed();

        await this.ExecuteAsync((app, larg, lct) =>
        {
            work(app, larg, lct);
            return true;
        }, argument, ct);
    }

    /// <inheritdoc />
    public async Task<TResult> ExecuteAsync<TResult>(Func<IUIApplication, CancellationToken, TResult> work, CancellationToken ct)
    {
        EnsureNotDisposed();
        // The work is awaited twice: first the runner, until Revit has run it, then the work
        // object itself, which yields the delegate's result.
        var waitable = new RevitWaitableEventWork<TResult>(work);
        await this.WaitForEventRun(waitable, ct).ConfigureAwait(false);
        return await waitable;
    }

    /// <inheritdoc />
    public async Task<TResult> ExecuteAsync<TArg, TResult>(Func<IUIApplication, TArg, CancellationToken, TResult> work, TArg argument, CancellationToken ct)
    {
        EnsureNotDisposed();
        var waitable = new RevitWaitableEventWork<TArg, TResult>(work, argument);
        await this.WaitForEventRun(waitable, ct).ConfigureAwait(false);
        return await waitable;
    }

    private void Enqueue(UnitOfRevitEventWorkRunner runner, CancellationToken ct)
    {
        // Work posted once Shutdown has completed the queue (a log sink flushing as the add-in's services are
        // disposed) is dropped, as work still waiting at shutdown is: the poster cannot observe failures.
        try { this._workQueue.Enqueue(runner, ct); }
        catch (InvalidOperationException) { }
    }

    private async Task WaitForEventRun(IUnitOfRevitEventWork waitable, CancellationToken ct)
    {
        // Unlike Enqueue, this path does not catch EnqueueAsync failures, so an ExecuteAsync call
        // after Shutdown gets the exception.
        UnitOfRevitEventWorkRunner runner = new UnitOfRevitEventWorkRunner(this._backgroundEvent, waitable, ct);

        // Queue the runner and wait until Revit has run the given work
        await _workQueue.EnqueueAsync(runner, ct).ConfigureAwait(false);
        await runner;
    }

    private async Task ProcessQueue()
    {
        CancellationToken ct = this._shutdown.Token;
        // OutputAvailableAsync returns false once the queue is completed and empty, which ends the
        // loop; cancellation of the shutdown token ends it by exception instead.
        while (await _workQueue.OutputAvailableAsync(ct).ConfigureAwait(false))
        {
            UnitOfRevitEventWorkRunner work = await _workQueue.DequeueAsync(ct).ConfigureAwait(false);
            // Awaiting each Run before the next dequeue keeps at most one unit in flight, in queue
            // order.
            await work.Run(ct).ConfigureAwait(false);
        }
    }

    private void EnsureNotDisposed()
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(this.GetType().FullName);
        }
    }
}
