/*
 * Schedules event types onto an underlying event queue so that each run builds its own instance.
 * The application handed over by the queue is pushed as current, a fresh service scope is created,
 * and the event type is built from it and executed. Then the instance and scope are disposed, and
 * the pushed context's using block ends last. Post overloads queue work without returning anything
 * to the caller. ExecuteAsync overloads await the queue and return the event's result. Shutdown
 * only forwards to the queue.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;

using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Addin.Support;

public class ScopedRevitEventQueue : IScopedRevitEventQueue
{
    private readonly IServiceProvider _serviceProvider;
    private readonly IRevitEventQueue _eventQueue;
    private readonly IRevitUIApplicationContext _appContext;

    public ScopedRevitEventQueue(IServiceProvider serviceProvider, IRevitEventQueue eventQueue, IRevitUIApplicationContext appContext)
    {
        Check.IsNotNull(serviceProvider);
        Check.IsNotNull(eventQueue);
        Check.IsNotNull(appContext);
        _serviceProvider = serviceProvider;
        _eventQueue = eventQueue;
        _appContext = appContext;
    }

    /// <summary>
    /// The lambda runs later on the queue, with lapp and lct supplied by the queue rather than
    /// captured from this call.
    /// </summary>
    public void Post<TScoped>(CancellationToken ct) where TScoped : IRevitEvent
    {
        _eventQueue.Post((lapp, lct) =>
        {
            // The holder is created inside this using, so the instance and everything resolved in
            // its scope are built and run while lapp is current. The holder is disposed before the
            // pushed context ends.
            using (_appContext.PushCurrentApplication(new RevitCurrentUIApplication(lapp)))
            {
                using var scoped = new ScopedHolder<TScoped>(_serviceProvider);
                scoped.Value.Execute(lct);
            }
        }, ct);
    }

    public void Post<TScoped, TArg>(TArg argument, CancellationToken ct) where TScoped : IRevitEventWithArg<TArg>
    {
        // The argument is passed through the queue and comes back as larg instead of being
        // captured in the closure.
        _eventQueue.Post((lapp, larg, lct) =>
        {
            using (_appContext.PushCurrentApplication(new RevitCurrentUIApplication(lapp)))
            {
                using var scoped = new ScopedHolder<TScoped>(_serviceProvider);
                scoped.Value.Execute(larg, lct);
            }
        }, argument, ct);
    }


    /// <summary>
    /// Named helper methods replace the inline lambdas of Post, but the per-run steps are the same.
    /// </summary>
    public async Task ExecuteAsync<TScoped>(CancellationToken ct) where TScoped : IRevitEvent
    {
        // ConfigureAwait(false) lets the continuation resume on any thread rather than the
        // caller's context.
        await _eventQueue.ExecuteAsync(ExecuteScoped<TScoped>, ct).ConfigureAwait(false);
    }

    public async Task<TResult> ExecuteAsync<TScoped, TResult>(CancellationToken ct) where TScoped : IRevitEventWithResult<TResult>
    {
        // The result comes from the event's Execute, returned through the helper and the queue.
        var result = await _eventQueue.ExecuteAsync(ExecuteScopedWithResult<TScoped, TResult>, ct).ConfigureAwait(false);
        return result;
    }

    public async Task ExecuteAsync<TScoped, TArg>(TArg arg, CancellationToken ct) where TScoped : IRevitEventWithArg<TArg>
    {
        await _eventQueue.ExecuteAsync(ExecuteScopedWithArg<TScoped, TArg>, arg, ct).ConfigureAwait(false);
    }

    public async Task<TResult> ExecuteAsync<TScoped, TArg, TResult>(TArg arg, CancellationToken ct) where TScoped : IRevitEventWithArgAndResult<TArg, TResult>
    {
        var result = await _eventQueue.ExecuteAsync(ExecuteScopedWithArgAndResult<TScoped, TArg, TResult>, arg, ct).ConfigureAwait(false);
        return result;
    }

    public void Shutdown()
    {
        // Forwards to the queue; this class keeps no state of its own to stop.
        _eventQueue.Shutdown();
    }

    private void ExecuteScoped<TScoped>(IUIApplication lapp, CancellationToken lct) where TScoped : IRevitEvent
    {
        using (_appContext.PushCurrentApplication(new RevitCurrentUIApplication(lapp)))
        {
            using var scoped = new ScopedHolder<TScoped>(_serviceProvider);
            scoped.Value.Execute(lct);
        }
    }

    private TResult ExecuteScopedWithResult<TScoped, TResult>(IUIApplication lapp, CancellationToken lct) where TScoped : IRevitEventWithResult<TResult>
    {
        using (_appContext.PushCurrentApplication(new RevitCurrentUIApplication(lapp)))
        {
            using var scoped = new ScopedHolder<TScoped>(_serviceProvider);
            // Copying Value to a local gives a typed receiver for the Execute call on a generic
            // constrained to the interface.
            TScoped t = scoped.Value;
            return t.Execute(lct);
        }
    }

    private void ExecuteScopedWithArg<TScoped, TArg>(IUIApplication lapp, TArg larg, CancellationToken lct) where TScoped : IRevitEventWithArg<TArg>
    {
        using (_appContext.PushCurrentApplication(new RevitCurrentUIApplication(lapp)))
        {
            using var scoped = new ScopedHolder<TScoped>(_serviceProvider);
            scoped.Value.Execute(larg, lct);
        }
    }

    private TResult ExecuteScopedWithArgAndResult<TScoped, TArg, TResult>(IUIApplication lapp, TArg larg, CancellationToken lct) where TScoped : IRevitEventWithArgAndResult<TArg, TResult>
    {
        using (_appContext.PushCurrentApplication(new RevitCurrentUIApplication(lapp)))
        {
            using var scoped = new ScopedHolder<TScoped>(_serviceProvider);
            TScoped t = scoped.Value;
            return t.Execute(larg, lct);
        }
    }

    /// <summary>
    /// Owns one scope per run and the instance built from it; Dispose releases the instance first
    /// and then the scope, so the instance can still use scoped services while it disposes.
    /// </summary>
    private sealed class ScopedHolder<TScoped> : IDisposable
    {
        private readonly IServiceScope _scope;

        public ScopedHolder(IServiceProvider provider)
        {
            _scope = provider.CreateScope();
            // The instance comes from the new scope's provider, so scoped dependencies are private
            // to this run.
            Value = _scope.ServiceProvider.Create<TScoped>();
        }

        public TScoped Value { get; }

        public void Dispose()
        {
            (Value as IDisposable)?.Dispose();
            _scope.Dispose();
        }
    }
}
