using System.Collections.Concurrent;
using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Runs units of work on the host's thread through one external event: Run queues the work and
/// raises the event, and the returned task ends when the host has run the event's handler.
/// </summary>
public sealed class BackgroundExternalEvent : IBackgroundExternalEvent, IExternalEventHandler
{
    private readonly ConcurrentQueue<(IUnitOfRevitEventWork Work, CancellationToken Ct, TaskCompletionSource<bool> Done)> _pending = new();
    private readonly IExternalEvent _externalEvent;
    private readonly string _name;
    private bool _disposed;

    public BackgroundExternalEvent(IExternalEventStatic externalEventStatic, string name)
    {
        Check.IsNotNull(externalEventStatic);
        Check.IsNotNullOrWhitespace(name);
        _name = name;
        _externalEvent = externalEventStatic.Create(this);
    }

    /// <inheritdoc />
    public Task Run(IUnitOfRevitEventWork work, CancellationToken ct)
    {
        Check.IsNotNull(work);
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(BackgroundExternalEvent));
        }

        var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        ct.Register(() => done.TrySetCanceled(ct));
        _pending.Enqueue((work, ct, done));

        // Pending means the event is raised already; its handler runs everything queued.
        ExternalEventRequest request = _externalEvent.Raise();
        if (request != ExternalEventRequest.Accepted && request != ExternalEventRequest.Pending)
        {
            done.TrySetException(new InvalidOperationException($"The host did not accept the external event: {request}"));
        }

        return done.Task;
    }

    /// <summary>
    /// Called by the host: runs the work queued so far, in order.
    /// </summary>
    public void Execute(IUIApplication app)
    {
        while (_pending.TryDequeue(out var item))
        {
            if (item.Done.Task.IsCompleted)
            {
                continue;
            }

            try
            {
                item.Ct.ThrowIfCancellationRequested();
                item.Work.Execute(app, item.Ct);
                item.Done.TrySetResult(true);
            }
            catch (OperationCanceledException) when (item.Ct.IsCancellationRequested)
            {
                item.Done.TrySetCanceled(item.Ct);
            }
            catch (Exception e)
            {
                item.Done.TrySetException(e);
            }
        }
    }

    public string GetName() => _name;

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _externalEvent.Dispose();
        while (_pending.TryDequeue(out var item))
        {
            item.Done.TrySetCanceled();
        }
    }
}
