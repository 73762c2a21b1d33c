/*
 * Wraps a delegate as a unit of event work whose outcome is an awaitable task, so a caller can
 * await work that runs later when Execute is invoked with the application and a token. Execute
 * runs the delegate and completes the task in one of three ways. A returned value becomes the
 * result. An OperationCanceledException thrown while the token is canceled cancels the task. Any
 * other exception faults it. The second class does the same but also passes a stored argument to
 * the delegate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;
internal class RevitWaitableEventWork<TResult> : IUnitOfRevitEventWork
{
    private readonly Func<IUIApplication, CancellationToken, TResult> _work;
    /// <summary>
    /// Its task is what awaiters observe; it is completed only from Execute.
    /// </summary>
    private readonly TaskCompletionSource<TResult> _tcs = new();

    public RevitWaitableEventWork(Func<IUIApplication, CancellationToken, TResult> work)
    {
        Check.IsNotNull(work);
        _work = work;
    }

    /// <summary>
    /// Supplying GetAwaiter lets callers write await on the instance itself instead of on a Task
    /// property.
    /// </summary>
    public TaskAwaiter<TResult> GetAwaiter()
    {
        return _tcs.Task.GetAwaiter();
    }

    public void Execute(IUIApplication app, CancellationToken ct)
    {
        try
        {
            _tcs.SetResult(_work(app, ct));
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // The filter makes only cancellation of the given token a canceled task; an
            // OperationCanceledException from some other token falls through and faults the task.
            _tcs.SetCanceled();
        }
        catch (Exception e)
        {
            _tcs.SetException(e);
        }
    }
}
internal class RevitWaitableEventWork<TArg, TResult> : IUnitOfRevitEventWork
{
    private readonly Func<IUIApplication, TArg, CancellationToken, TResult> _work;
    private readonly TArg _arg;
    private readonly TaskCompletionSource<TResult> _tcs = new();

    public RevitWaitableEventWork(Func<IUIApplication, TArg, CancellationToken, TResult> work, TArg argument)
    {
        Check.IsNotNull(work);
        _work = work;
        // The argument is captured at construction and handed unchanged to the delegate when
        // Execute runs.
        _arg = argument;
    }

    public TaskAwaiter<TResult> GetAwaiter()
    {
        return _tcs.Task.GetAwaiter();
    }

    public void Execute(IUIApplication app, CancellationToken ct)
    {
        try
        {
            _tcs.SetResult(_work(app, _arg, ct));
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // Same rule as the single-type class: only cancellation of ct yields a canceled task.
            _tcs.SetCanceled();
        }
        catch (Exception e)
        {
            _tcs.SetException(e);
        }
    }
}
