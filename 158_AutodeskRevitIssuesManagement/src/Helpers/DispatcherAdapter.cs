/*
 * Thin wrapper over a WPF Dispatcher so callers can queue or run work on its thread through an
 * interface.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Autodesk.Revit.Issues.Management.Helpers;

[ExcludeFromCodeCoverage]
public class DispatcherAdapter : IDispatcherAdapter
{
    private readonly Dispatcher _internal;

    public DispatcherAdapter(Dispatcher dispatcher)
    {
        _internal = dispatcher;
    }

    public Task BeginInvoke(Delegate method, params object[] args)
    {
        // Queues the delegate asynchronously and returns the operation's Task, which completes
        // once the delegate has run on the dispatcher thread.
        return _internal.BeginInvoke(method, args).Task;
    }

    public void Invoke(Action callback)
    {
        // Runs synchronously and blocks the caller until the callback finishes on the dispatcher
        // thread.
        _internal.Invoke(callback);
    }
}
